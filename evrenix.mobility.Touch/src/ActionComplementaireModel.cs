/*
 * Model item holding an Action string, a command, and the parameter to pass to that command.
 */
using System.Windows.Input;

namespace evrenix.mobility.Touch
{
    public class ActionComplementaireModel : core.ModelItem
    {
        public string Action { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }
}
