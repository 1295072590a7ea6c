using System;

namespace Pelvotor.Glue.Rest
{
    /// <summary>
    /// An ad-hoc Discriminated Union class supporting two types.
    /// </summary>
    /// <typeparam name="A">The first type supported.</typeparam>
    /// <typeparam name="B">The second type supported.</typeparam>
    public sealed class Union2<A, B>
    {
        readonly A Item1;
        readonly B Item2;

        /// <summary>
        /// 0 means Item1 holds the value and 1 means Item2 does. Match reads only the field the tag
        /// selects.
        /// </summary>
        readonly int tag;

        /// <summary>
        /// Initializes a new Union2 with type A.
        /// </summary>
        /// <param name="item">The value to hold.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public Union2(A item)
        {
            Item1 = item;
            tag = 0;
        }

        /// <summary>
        /// Initializes a new Union2 with type B.
        /// </summary>
        /// <param name="item">The value to hold.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public Union2(B item)
        {
            Item2 = item;
            tag = 1;
        }

        /// <summary>
        /// No instance can exist without a tag, so every union carries exactly one of the two
        /// values.
        /// </summary>
        private Union2() {
        }

        /// <summary>
        /// This union match implementation match the incoming value to the first or the second function.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public T Match<T>(
            Func<A, T> f,
            Func<B, T> g)
        {
            // Exactly one function runs. A null value stored as either type is still passed to its
            // own function.
            return tag == 0 ? f(Item1) : g(Item2);
        }
    }
}
