/*
 * Holds one field's display settings (read-only, required, visible, back and fore colours) as
 * bindable properties, each raising change notification through SetProperty. The model constructor
 * copies the model's colours as they are but applies a nullable flag only when it has a value, so
 * unset flags keep the defaults of editable, optional and visible.
 */
using Newtonsoft.Json;

namespace evrenix.mobility.Touch.ViewModels.Common;

public class PersonnalisationViewModel : PropertyNotifiable
{
    private bool isReadOnly = false;
    
    public bool ReadOnly
    {
        get => isReadOnly; set => SetProperty<bool>(ref isReadOnly, value);
    }
    
    private bool isRequired = false;

    public bool Required
    {
        get => isRequired;
        set => SetProperty<bool>(ref isRequired, value);
    }

    private bool isVisible=true;

    public bool Visible
    {
        get => isVisible;
        set => SetProperty<bool>(ref isVisible, value);
    }

    private string backColor = "";

    public string BackColor
    {
        get => backColor; set => SetProperty<string>(ref backColor, value);
    }

    private string foreColor="";

    public string ForeColor
    {
        get => foreColor; set => SetProperty<string>(ref foreColor, value);
    }

    public PersonnalisationViewModel()
    {
    }

    
    public PersonnalisationViewModel(PersonnalisationModel model, bool readOnly = false)
    {
        if (model != null)
        {
            // Colours are taken without a null check, unlike the flags below.
            BackColor = model.BackColor;
            ForeColor = model.ForeColor;
            if (model.Visible.HasValue) Visible = model.Visible.Value;
            if (model.ReadOnly.HasValue) ReadOnly = model.ReadOnly.Value;
            if (model.Required.HasValue) Required = model.Required.Value;
        }

        // This runs after the model is applied, so a true argument forces read-only even when
        // model.ReadOnly is false.
        if (readOnly)
        {
            ReadOnly = true;
        }
    }
}
