/*
 * Plain carrier for the fields of a notification. All of them are strings with no logic, and each
 * stays null until assigned.
 */
using System;

namespace evrenix.mobility.Touch
{
    public class NotificationModel
    {
        public string Type { get; set; }
        public string RoomId { get; set; }
        public string Emetteur { get; set; }
        public string Objet { get; set; }
        public string Message { get; set; }
        public string ShapeType { get; set; }
        public string Entite { get; set; }
        public string Evenement { get; set; }
        public string Route { get; set; }
    }
}
