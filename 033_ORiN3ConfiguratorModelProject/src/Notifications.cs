/*
 * A list of notifications that can take a new entry from just a level and a message.
 */
using Design.ORiN3.Configurator.Model.Project;

namespace ORiN3.Configurator.Model.Project;

internal class Notifications : List<INotification>
{
    public void Add(NotificationLevel level, string message)
    {
        Add(new Notification(level, message));
    }

    private record struct Notification(NotificationLevel Level, string Message) : INotification;
}
