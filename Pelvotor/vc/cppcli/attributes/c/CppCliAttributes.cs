using System;

#pragma warning disable
namespace vc.cppcli.attributes.c
{
    /// <summary>
    /// Each of these attribute classes only carries a string for the C++/CLI toolchain; the
    /// constructor stores nothing, and AllowMultiple lets an assembly declare several namespaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple= true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string inlineNamespace) {}     
    }
}

#pragma warning disable
namespace vc.cppcli.attributes.j
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple= true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string inlineNamespace) {}     
    }
}

#pragma warning disable
namespace vc.cppcli.attributes.g
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple= true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string inlineNamespace) {}     
    }
}
