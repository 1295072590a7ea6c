/*
 * Wraps one ClashIssueVM in a single-item Tuple, so the issue is read through Item1 and compared
 * by tuple equality.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Clash;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Document = Autodesk.Pelvotor.Api.Document;

namespace Autodesk.Pelvotor.Clash
{
    public class ClashIssueVMPointer : Tuple<ClashIssueVM>
    {
        /// <summary>
        /// The issue goes straight to the Tuple base, which also stores null.
        /// </summary>
        public ClashIssueVMPointer(ClashIssueVM issue) : base(issue)
        {
        }
    }
}
