// Part of the replacement for DevExpress XPO (see README): LINQ over persistent objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DevExpress.Xpo
{
    /// <summary>
    /// A query that reads the class's rows each time it runs and then applies the LINQ operators to
    /// the session's objects, so changes the session holds are seen as they are.
    /// </summary>
    public class XPQuery<T> : IOrderedQueryable<T>, IQueryProvider
    {
        readonly Session session;
        readonly bool inTransaction;

        public XPQuery(Session session) : this(session, false) { }

        /// <param name="inTransaction">Objects created in the session and not stored yet are included.</param>
        internal XPQuery(Session session, bool inTransaction)
        {
            this.session = session;
            this.inTransaction = inTransaction;
        }

        public Type ElementType => typeof(T);
        public Expression Expression => Expression.Constant(this);
        public IQueryProvider Provider => this;
        public IEnumerator<T> GetEnumerator() => Load().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        IQueryable<T> Load() => session.QueryObjects(typeof(T), null, null, inTransaction).Cast<T>().ToList().AsQueryable();

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new Query<TElement>(this, expression);

        // LINQ's operators all take the generic path.
        public IQueryable CreateQuery(Expression expression) => throw new NotSupportedException();

        public TResult Execute<TResult>(Expression expression)
        {
            var data = Load();
            return data.Provider.Execute<TResult>(new RootReplacer(this, data).Visit(expression));
        }

        public object Execute(Expression expression)
        {
            var data = Load();
            return data.Provider.Execute(new RootReplacer(this, data).Visit(expression));
        }

        sealed class Query<TElement> : IOrderedQueryable<TElement>
        {
            readonly XPQuery<T> root;

            public Query(XPQuery<T> root, Expression expression)
            {
                this.root = root;
                Expression = expression;
            }

            public Type ElementType => typeof(TElement);
            public Expression Expression { get; }
            public IQueryProvider Provider => root;
            public IEnumerator<TElement> GetEnumerator() => root.Execute<IEnumerable<TElement>>(Expression).GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>Puts the loaded objects in place of the query they were read for.</summary>
        sealed class RootReplacer : ExpressionVisitor
        {
            readonly XPQuery<T> root;
            readonly IQueryable<T> data;

            public RootReplacer(XPQuery<T> root, IQueryable<T> data)
            {
                this.root = root;
                this.data = data;
            }

            protected override Expression VisitConstant(ConstantExpression node) =>
                node.Value == root ? Expression.Constant(data, typeof(IQueryable<T>)) : node;
        }
    }
}
