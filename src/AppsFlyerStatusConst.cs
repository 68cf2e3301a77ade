/// <summary>
/// Attribution status strings; values must match the service's own status text exactly.
/// </summary>
public static class AppsFlyerStatusConst
{
    public static readonly string Organic = "Organic";
    public static readonly string NonOrganic = "Non-organic";
}
