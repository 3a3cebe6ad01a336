/*
 * Declares one public class that has no members, fields or behavior.
 */
namespace ClassLibrary1
{
    public class Class1
    {
    }
}
