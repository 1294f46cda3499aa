/*
 * Bindable personalisation base: ReadOnly starts true and notifies on change, and Load does
 * nothing unless a subclass overrides it.
 */
using System.Collections.Generic;

namespace evrenix.mobility.Touch.ViewModels.Common;

public class PersonnalisationObject : PropertyNotifiable
{
    private bool _readOnly = true;

    public bool ReadOnly
    {
        get => _readOnly;
        set => SetProperty<bool>(ref _readOnly, value);
    }

    public virtual void Load(List<PersonnalisationModel> persos)
    {
    }
}
