using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Behaviors
{
    /// <summary>
    /// Runs Command, with no parameter, each time the event named EventName is raised on the
    /// behavior's binding context (a view model). With no event name, or a context without that
    /// event, it does nothing.
    /// </summary>
    public class ViewModelEventToUICommandBehavior : Behavior<View>
    {
        object source;
        EventInfo eventInfo;
        Delegate handler;

        public string EventName { get; set; }

        public ICommand Command { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Unsubscribe();
            Subscribe(BindingContext);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            Unsubscribe();
            base.OnDetachingFrom(bindable);
        }

        void Subscribe(object context)
        {
            if (context == null || string.IsNullOrEmpty(EventName))
                return;

            eventInfo = context.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
                return;

            var method = typeof(ViewModelEventToUICommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            handler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(context, handler);
            source = context;
        }

        void Unsubscribe()
        {
            if (source != null && eventInfo != null && handler != null)
                eventInfo.RemoveEventHandler(source, handler);

            source = null;
            eventInfo = null;
            handler = null;
        }

        void OnEvent(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }
}
