/// <summary>
/// Three notification permission states whose explicit numbers stay fixed even if members are
/// reordered.
/// </summary>
public enum OSNotificationPermission {
   NotDetermined = 0,
   Authorized    = 1,
   Denied        = 2
}
