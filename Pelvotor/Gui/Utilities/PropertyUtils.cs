using System;
using System.Linq.Expressions;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Utilities
{
    /// <summary>
    /// Property names taken from lambda expressions (so change notifications name properties without
    /// string literals), and copying of WPF property metadata.
    /// </summary>
    public static class PropertyUtils
    {
        /// <summary>The name of the member in <c>() => Member</c>.</summary>
        public static string GetName<T>(Expression<Func<T>> property)
        {
            return MemberName(property.Body);
        }

        /// <summary>The name of the member in <c>u => u.Member</c>.</summary>
        public static string GetName<TSource>(Expression<Func<TSource, object>> property)
        {
            return MemberName(property.Body);
        }

        /// <summary>The name of the member in <c>u => u.Member</c>; the instance only fixes the type.</summary>
        public static string GetPropertyName<TSource>(TSource instance, Expression<Func<TSource, object>> property)
        {
            return MemberName(property.Body);
        }

        private static string MemberName(System.Linq.Expressions.Expression body)
        {
            // Value-type members reached through Func<..., object> come wrapped in a conversion.
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression does not name a property or field", nameof(body));
        }

        /// <summary>
        /// Copies every setting of one FrameworkPropertyMetadata to another, so that the copy can
        /// change one setting (e.g. its default value) and keep the rest.
        /// </summary>
        public static void MirrorProperties(FrameworkPropertyMetadata source, FrameworkPropertyMetadata target)
        {
            target.DefaultValue = source.DefaultValue;
            target.PropertyChangedCallback = source.PropertyChangedCallback;
            target.CoerceValueCallback = source.CoerceValueCallback;
            target.AffectsMeasure = source.AffectsMeasure;
            target.AffectsArrange = source.AffectsArrange;
            target.AffectsParentMeasure = source.AffectsParentMeasure;
            target.AffectsParentArrange = source.AffectsParentArrange;
            target.AffectsRender = source.AffectsRender;
            target.Inherits = source.Inherits;
            target.OverridesInheritanceBehavior = source.OverridesInheritanceBehavior;
            target.IsNotDataBindable = source.IsNotDataBindable;
            target.BindsTwoWayByDefault = source.BindsTwoWayByDefault;
            target.Journal = source.Journal;
            target.SubPropertiesDoNotAffectRender = source.SubPropertiesDoNotAffectRender;
            target.DefaultUpdateSourceTrigger = source.DefaultUpdateSourceTrigger;
        }
    }
}
