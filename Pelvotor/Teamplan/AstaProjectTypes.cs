namespace Teamplan
{
    using System.Collections;

    /// <summary>
    /// The types that the interfaces in AstaProject.cs name but no file declares: a project, the
    /// project list, a project's bars and baseline summaries, a currency, and the dispatch base of
    /// the value interfaces. Nothing in the program calls into them; they are declared by the
    /// roles the interfaces give them.
    /// </summary>
    public interface IDODLDispatch
    {
    }

    public interface Project : IProject
    {
    }

    public interface Projects : IProjects
    {
    }

    public interface Bars : IEnumerable
    {
    }

    public interface BaselineSummarys : IEnumerable
    {
    }

    public interface CurrencyUnit : IDODLDispatch
    {
    }
}
