using System;
using System.Linq.Expressions;

namespace Obbezo.Xam.SM.Models.Objects.Classes
{
    /// <summary>
    /// Builds a filter condition by joining conditions one at a time.
    /// </summary>
    public static class PredicateBuilder
    {
        /// <summary>
        /// The condition every item meets; the start of a chain of And.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return item => true;
        }

        /// <summary>
        /// Met only when both conditions are met.
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            var invoked = Expression.Invoke(second, first.Parameters);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(first.Body, invoked), first.Parameters);
        }
    }
}
