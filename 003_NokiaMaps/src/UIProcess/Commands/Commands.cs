using System;
using System.Collections.Generic;
using System.Windows.Input;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Events;

namespace Nokia.Maps.UIProcess.Commands
{
    /// <summary>
    /// A command of the user interface. Executing it tells Geocode.CommandExecuted, with the command as the
    /// sender and the parameter's analytics values (a Dictionary keyed by NACObjectKeys or NACLogParameters).
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        /// <summary>A command can always execute, so this never changes.</summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
            if (Geocode.Current != null)
                Geocode.Current.OnCommandExecuted(this, new AnalyticsEventArgs(parameter as Dictionary<object, object> ?? new Dictionary<object, object>()));
        }
    }

    /// <summary>Calls the place.</summary>
    public class Call : CommandBase { }

    /// <summary>Opens the place's website.</summary>
    public class ShareViaWebsite : CommandBase { }

    /// <summary>Writes an e-mail to the place.</summary>
    public class ShareViaMail : CommandBase { }

    /// <summary>Pins the place to, or unpins it from, the start screen.</summary>
    public class PinUnpinTile : CommandBase { }

    /// <summary>Asks for directions to the place.</summary>
    public class RouteTo : CommandBase { }

    /// <summary>Goes on to the next place of a route.</summary>
    public class NextHop : CommandBase { }

    /// <summary>Shows the places near the place.</summary>
    public class RerouteToNearby : CommandBase { }
}
