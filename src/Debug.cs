/// <summary>
/// Writes messages to the console, marked with their level and category.
/// </summary>
public static class Debug
{
    public enum Category
    {
        UI,
        SoftBody,
        Uncategorized
    }

    public static void Log(string message, Category category) => Write("Log", message, category);
    public static void LogWarning(string message, Category category) => Write("Warning", message, category);
    public static void LogError(string message, Category category) => Write("Error", message, category);

    private static void Write(string level, string message, Category category)
    {
        Console.WriteLine($"[{level}][{category}] {message}");
    }
}
