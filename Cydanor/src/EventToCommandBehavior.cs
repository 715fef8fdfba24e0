/*
 * Hooks a view event to an ICommand by reflection. OnAttachedTo hooks the event named by EventName
 * and OnDetachingFrom unhooks it. Changing EventName while attached swaps the hook. The delegate
 * made for the hooked event is kept so that the same instance can later be removed.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Runs Command when the attached view raises the event named by EventName, e.g. a picker's
    /// SelectedIndexChanged. The command gets the event's arguments as its parameter (commands
    /// that take none, such as ShowEventsCommand, ignore it) and runs only if CanExecute allows.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        /// <summary>
        /// Null whenever no event is hooked; DeregisterEvent needs this exact delegate instance to
        /// remove the handler.
        /// </summary>
        Delegate eventHandler;

        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create("EventName", typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(EventToCommandBehavior), null);

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            DeregisterEvent(EventName);
            base.OnDetachingFrom(bindable);
        }

        void RegisterEvent(string name)
        {
            // With no name, or before the behavior is attached, nothing is hooked; OnAttachedTo
            // calls this again later.
            if (string.IsNullOrWhiteSpace(name) || AssociatedObject == null)
            {
                return;
            }

            // GetRuntimeEvent searches the view's runtime type, so an event declared on a subclass
            // such as a picker is found.
            EventInfo eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            if (eventInfo == null)
            {
                // An unknown name throws, whether it comes from OnAttachedTo or from a later
                // EventName change.
                throw new ArgumentException(string.Format("EventToCommandBehavior: Can't register the '{0}' event.", EventName));
            }

            // The handler takes (object, object), so it fits any EventHandler-shaped event.
            MethodInfo methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod("OnEvent");
            // The delegate is bound to this instance and built with the event's own handler type,
            // so each behavior removes only its own handler.
            eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(AssociatedObject, eventHandler);
        }

        void DeregisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || eventHandler == null || AssociatedObject == null)
            {
                return;
            }

            // The event is looked up again by name because only the delegate is stored. An event
            // that is no longer found is skipped, but the field is still cleared.
            EventInfo eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            if (eventInfo != null)
            {
                eventInfo.RemoveEventHandler(AssociatedObject, eventHandler);
            }

            eventHandler = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
            {
                return;
            }

            // The event arguments go to both CanExecute and Execute, so the command's parameter
            // must accept them or ignore them.
            if (Command.CanExecute(eventArgs))
            {
                Command.Execute(eventArgs);
            }
        }

        static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Before attaching, a new name is only stored; OnAttachedTo hooks it then.
            if (behavior.AssociatedObject == null)
            {
                return;
            }

            // The old handler is removed before the new one is added, so a behavior never has more
            // than one event hooked.
            behavior.DeregisterEvent((string)oldValue);
            behavior.RegisterEvent((string)newValue);
        }
    }
}
