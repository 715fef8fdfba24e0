using System;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Base behavior class inherited from Xamarin for MVVM purposes.
    /// </summary>
    /// <typeparam name="T">An xamarin UI control bindable element.</typeparam>
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        /// <summary>
        /// Gets the attached object for this behavior.
        /// </summary>
        public T AssociatedObject { get; private set; }

        /// <summary>
        /// Called when the behavior is attached.
        /// </summary>
        /// <param name="bindable">The UI element to which the behavior has been attached.</param>
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            // Must be set before BindingContext below, because assigning it runs the override,
            // which reads AssociatedObject.
            this.AssociatedObject = bindable;
            // Sharing the element's context lets bindings declared on the behavior resolve against
            // the same view model. A null context is picked up later by the change handler.
            if (bindable.BindingContext != null)
            {
                this.BindingContext = bindable.BindingContext;
            }

            // This subscription is removed in OnDetachingFrom, so the element stops referencing
            // this behavior after detach.
            bindable.BindingContextChanged += this.OnBindingContextChanged;
        }

        /// <summary>
        /// Called when the behavior is detached.
        /// </summary>
        /// <param name="bindable">The UI element to which the behavior has been detached.</param>
        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= this.OnBindingContextChanged;
            // Cleared only after unsubscribing, since the handler dereferences it.
            this.AssociatedObject = null;
        }

        /// <summary>
		/// The on binding context changed event handler.
		/// </summary>
		/// <param name="sender">The binding context source.</param>
		/// <param name="e">The binding context arguments.</param>
        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            this.OnBindingContextChanged();
        }

        /// <summary>
		/// Handler for the binding context change event.
		/// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            this.BindingContext = this.AssociatedObject.BindingContext;
        }
    }
}
