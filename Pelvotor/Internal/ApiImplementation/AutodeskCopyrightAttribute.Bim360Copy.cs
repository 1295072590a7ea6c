using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	/// <summary>
	/// With AllowMultiple false, applying this attribute twice to one assembly is a compile error.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class AutodeskCopyrightAttribute : Attribute
	{
		public string Text
		{
			get
			{
				return "Copyright 2010 Northwind Software, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Northwind Software, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Northwind Software, Inc.";
			}
		}
	}
}
