/*
 * Names a command category: the id is set once by the constructor, and the command collection is
 * created with the object and never replaced, so CommandList is never null and callers fill it
 * directly.
 */
namespace PelvoTor.Gui.Command
{
    public class NWCommandCategory : Interface.ICommandCategory
    {
        private string categoryId;
        private Interface.BaseCommandCollection m_command_list = 
            new Interface.BaseCommandCollection();
        // constructors
        public NWCommandCategory(string id)
        {
            categoryId = id;
        }
        #region ICommandCategory Members
        public string Id
        {
            get
            {
                return categoryId;
            }
        }

        public Interface.BaseCommandCollection CommandList
        {
            get
            {
                // The collection itself is returned, so changes made through it change this
                // category.
                return (m_command_list);
            }
        }
        #endregion
    }
}
