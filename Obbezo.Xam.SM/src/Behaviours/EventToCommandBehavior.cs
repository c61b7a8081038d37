/*
 * Forwards a view event, chosen by name at run time, to a bound ICommand. Attaching copies the
 * view's binding context, follows later changes to it, then finds the event by reflection and
 * hooks a delegate built from OnEvent. Detaching unhooks that delegate. Changing EventName while
 * attached moves the handler from the old event to the new one. _associatedObject and
 * _eventHandler carry the view and the hooked delegate between these steps.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Behaviours
{
    /// <summary>
    /// Runs Command when the attached view raises the event named by EventName. The command gets
    /// CommandParameter when one is set, else the event arguments passed through Converter (or the
    /// arguments themselves when there is no converter).
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        /// <summary>
        /// Only EventName has a change callback. The other properties are read each time the event
        /// fires, so changing them needs no re-registration.
        /// </summary>
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        private View _associatedObject;
        /// <summary>
        /// Removing a handler needs the same delegate instance that was added, so it is kept until
        /// DeregisterEvent.
        /// </summary>
        private Delegate _eventHandler;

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

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Must be set before RegisterEvent, which does nothing while it is null.
            _associatedObject = bindable;
            // The behaviour takes the view's binding context, so Command can bind to the page's
            // view model.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            // An EventName set before attaching is registered here, because OnEventNameChanged
            // ignores changes while no view is attached.
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Deregisters before _associatedObject is cleared, since DeregisterEvent needs the
            // view to look the event up.
            DeregisterEvent(EventName);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject?.BindingContext;
        }

        private void RegisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || _associatedObject == null)
                return;

            // Looks the name up among the public events of the view's actual type, inherited ones
            // included. A name that matches none throws ArgumentException.
            EventInfo eventInfo = _associatedObject.GetType().GetRuntimeEvent(name);
            if (eventInfo == null)
                throw new ArgumentException($"EventToCommandBehavior: Can't register the '{name}' event.");

            MethodInfo methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes (object, object), so it can be bound to handler types whose sender and
            // argument types are reference types.
            _eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(_associatedObject, _eventHandler);
        }

        private void DeregisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || _eventHandler == null || _associatedObject == null)
                return;

            EventInfo eventInfo = _associatedObject.GetType().GetRuntimeEvent(name);
            // A name that no longer matches an event is skipped without error, unlike in
            // RegisterEvent. The stored handler is dropped either way.
            eventInfo?.RemoveEventHandler(_associatedObject, _eventHandler);
            _eventHandler = null;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
                return;

            // A non-null CommandParameter wins. Otherwise the event arguments are used, after
            // Converter if one is set. The converter gets target type object and no parameter or
            // culture.
            object parameter = CommandParameter ?? (Converter != null ? Converter.Convert(eventArgs, typeof(object), null, null) : eventArgs);

            // When CanExecute is false, the event is dropped without notice.
            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }

        static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            if (behavior._associatedObject == null)
                return;

            // The old name is removed first, so the handler never stays on the previous event.
            behavior.DeregisterEvent((string)oldValue);
            behavior.RegisterEvent((string)newValue);
        }
    }
}
