// Stands in for Google Analytics for Unity (v4): no analytics server, so hits are kept in memory.
using System.Collections.Generic;

public class GoogleAnalyticsV4
{
    /// <summary>
    /// Ready at once here and never null. In the plugin, instance is set only when a
    /// GoogleAnalyticsV4 component in the scene wakes, and it is null before that.
    /// </summary>
    public static GoogleAnalyticsV4 instance { get; } = new GoogleAnalyticsV4();

    /// <summary>
    /// Every event and exception hit sent so far (for tests).
    /// </summary>
    public static List<EventHitBuilder> Events { get; } = new List<EventHitBuilder>();
    public static List<ExceptionHitBuilder> Exceptions { get; } = new List<ExceptionHitBuilder>();

    public void LogEvent(EventHitBuilder builder)
    {
        Events.Add(builder);
    }

    public void LogException(ExceptionHitBuilder builder)
    {
        Exceptions.Add(builder);
    }
}

public class EventHitBuilder
{
    private readonly Dictionary<int, string> customDimensions = new Dictionary<int, string>();
    private string category;
    private string action;
    private string label;
    private long value;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        category = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        action = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        label = eventLabel;
        return this;
    }

    public EventHitBuilder SetEventValue(long eventValue)
    {
        value = eventValue;
        return this;
    }

    public EventHitBuilder SetCustomDimension(int index, string dimension)
    {
        customDimensions[index] = dimension;
        return this;
    }

    public string GetEventCategory() { return category; }
    public string GetEventAction() { return action; }
    public string GetEventLabel() { return label; }
    public long GetEventValue() { return value; }
    public IReadOnlyDictionary<int, string> GetCustomDimensions() { return customDimensions; }
}

public class ExceptionHitBuilder
{
    private string description;

    public ExceptionHitBuilder SetExceptionDescription(string exceptionDescription)
    {
        description = exceptionDescription;
        return this;
    }

    public string GetExceptionDescription() { return description; }
}
