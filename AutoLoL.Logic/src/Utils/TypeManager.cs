/*
 * Turns a lambda of the form x => x.Property into the PropertyInfo it names and throws
 * ArgumentException for any other shape. One Convert node is stripped from the body, which appears
 * when a value-type property is boxed to object. Nested access such as x => x.A.B is rejected, and
 * so are fields, because their member is not a PropertyInfo.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace AutoLoL.Logic.Utils
{
    public static class TypeManager
    {
        public static PropertyInfo GetProperty<TType>(Expression<Func<TType, object>> propertySelector)
        {
            Expression body = propertySelector.Body;
            if (body.NodeType == ExpressionType.Convert ||
                body.NodeType == ExpressionType.ConvertChecked)
            {
                body = ((UnaryExpression)body).Operand;
            }
            MemberExpression memberExpression = body as MemberExpression;
            if (memberExpression == null)
            {
                ThrowExpressionArgumentException("propertySelector");
            }

            // Stripping a cast here also accepts ((Derived)x).Prop, but the target must then be
            // the lambda parameter itself.
            body = memberExpression.Expression;
            if (body.NodeType == ExpressionType.Convert ||
                body.NodeType == ExpressionType.ConvertChecked)
            {
                body = ((UnaryExpression)body).Operand;
            }

            if (body.NodeType != ExpressionType.Parameter)
            {
                ThrowExpressionArgumentException("propertySelector");
            }

            var result = memberExpression.Member as PropertyInfo;

            if (result == null)
                ThrowExpressionArgumentException("propertySelector");

            return result;
        }
        static void ThrowExpressionArgumentException(string argumentName)
        {
            throw new ArgumentException("It's just the simple expression 'x => x.Property' allowed.",
                                        argumentName);
        }
    }
}
