namespace data
{
    public partial class Referentiel
    {
        public partial class CCodeLibelle
        {
            private CAnomalieReleve _AnomalieReleve;

            /// <summary>
            /// The reading anomalies (dao.AnomalieReleve) that screens test by their Code.
            /// </summary>
            public CAnomalieReleve AnomalieReleve
            {
                get { if (_AnomalieReleve == null) _AnomalieReleve = new CAnomalieReleve(); return _AnomalieReleve; }
            }

            public class CAnomalieReleve
            {
                internal CAnomalieReleve()
                {
                }

                /// <summary>
                /// The anomaly under which a reading may lie outside its meter's bounds.
                /// </summary>
                public string CodeValeurHorsBornes => "HORSBORNES";
            }
        }
    }
}
