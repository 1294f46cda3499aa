/*
 * Model item that adds a RoomId to the ModelItem base.
 */
using core;

namespace evrenix.mobility.Touch
{
    public class ChatsModel : ModelItem
    {
        public string RoomId { get; set; }

    }
}
