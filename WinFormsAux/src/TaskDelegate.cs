/*
 * Defines the parameterless void delegate type that PerformTask takes as its work.
 */
namespace WinFormsAux
{
    public delegate void TaskDelegate();
}
