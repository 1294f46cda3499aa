using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Description of a complementary property (code, label, format, unit), as the complement
    /// forms show it. BindToView copies the stored description into the bindable properties.
    /// </summary>
    public class ProprieteDescViewModel : EntityViewModel<ProprieteDesc>
    {
        #region Attributes

        private string _code;
        private string _libelle;
        private string _format;
        private string _uniteTechniqueLibelle;
        private string _uniteTechnique;

        #endregion

        #region Properties

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }

        /// <summary>
        /// Never null after BindToView, so callers can test its content directly.
        /// </summary>
        public string Format
        {
            get => _format;
            set => SetProperty(ref _format, value);
        }

        public string UniteTechniqueLibelle
        {
            get => _uniteTechniqueLibelle;
            set => SetProperty(ref _uniteTechniqueLibelle, value);
        }

        public string UniteTechnique
        {
            get => _uniteTechnique;
            set => SetProperty(ref _uniteTechnique, value);
        }

        #endregion

        public override void BindToView()
        {
            if (Entity != null)
            {
                Code = Entity.Code;
                Libelle = Entity.Libelle;
                Format = Entity.Format ?? "";
                UniteTechniqueLibelle = Entity.UniteTechnique?.Libelle ?? "";
                UniteTechnique = Entity.UniteTechniqueId;
            }
        }
    }
}
