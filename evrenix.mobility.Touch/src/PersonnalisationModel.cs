/*
 * Display overrides for one named property. The three flags are nullable, so each can stay unset,
 * and the colors default to empty.
 */
namespace evrenix.mobility.Touch
{
    public class PersonnalisationModel
    {
        public string Property { get; set; }

        public string BackColor { get; set; } = "";

        public string ForeColor { get; set; } = "";

        public bool? ReadOnly { get; set; }

        public bool? Required { get; set; }

        public bool? Visible { get; set; }
    }
}
