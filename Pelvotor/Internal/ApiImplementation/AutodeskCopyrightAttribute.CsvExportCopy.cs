using System; // for Attribute, AttributeTargets, AttributeUsage
using System.CodeDom.Compiler; //GeneratedCodeAttribute
using System.Diagnostics.CodeAnalysis; //SuppressMessageAttribute
using System.Reflection; //AssemblyVersionAttribute, AssemblyCompanyAttribute, AssemblyDescriptionAttribute
using System.Runtime.CompilerServices; //CompilerGeneratedAttribute
using System.Runtime.ConstrainedExecution; //ReliabilityContractAttribute
using System.Runtime.InteropServices; //TypeLibVersionAttribute
using System.Security; //Security attributes
using System.Security.Permissions; //SecurityAction, CodeAccessSecurityAttribute
using System.Runtime.Versioning;
using SecurityAction = System.Security.Permissions.SecurityAction;

[assembly: AssemblyVersion ("23.0.0.0")]
[assembly: AssemblyCompany ("Autodesk, Inc.")]
[assembly: AssemblyDescription ("Timeliner Tasks Exporter for Pelvotor")]

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	/// <summary>
	/// With AllowMultiple = false, the attribute can appear at most once, and only on an assembly,
	/// not on types or members.
	/// </summary>
	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class AutodeskCopyrightAttribute :  Attribute 
	{
		public AutodeskCopyrightAttribute () { }

		/// <summary>
		/// Text has no setter or backing field, so an attribute declaration cannot supply it; each
		/// read returns the same literal.
		/// </summary>
		public string Text
		{
			get
			{
				return "Copyright 2010 Autodesk, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Autodesk, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Autodesk, Inc.";
			}
		}
	}
}
