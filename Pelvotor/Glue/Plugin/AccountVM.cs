/*
 * Holds an account's id and name, read once from its descriptor at construction; neither can be
 * changed from outside the class afterwards.
 */
using System.Linq.Expressions;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    public class AccountVM
    {
        public AccountVM(LcGrAccountDesc account_desc)
        {
            this.Id = account_desc.Id;
            this.Name = account_desc.Name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }
}
