/*
 * Selects a script's language, CSharp as 0 or VB as 1.
 */
namespace SyvaBex.Common.Scripting
{
    public enum ScriptType
    {
        CSharp = 0,
        VB = 1
    }
}
