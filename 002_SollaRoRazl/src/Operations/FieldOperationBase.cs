using System;

namespace SollaRo.Razl.Operations
{
    /// <summary>
    /// Represents a single operation on a Sitecore field.
    /// </summary>
    public abstract class FieldOperationBase<T> : OperationBase
    {
        /// <summary>
        /// Private setter, so Owner is fixed once the constructor has run.
        /// </summary>
        public T Owner { get; private set; }

        public FieldOperationBase(T owner, string itemPath, Guid itemId) : base(itemPath, itemId)
        {
            this.Owner = owner;
        }
    }
}
