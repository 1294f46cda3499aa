/*
 * Adds digit counts for numeric editors, derived from Format after the base binding runs. For
 * decimal and integer property types, a "total|decimals" format splits into DecimalDigits and the
 * remaining integer digits, and a plain number sets Digits only.
 */
using dao;
using static data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels.Common;

public class ProprieteDescriptionViewModel : ProprieteDescViewModel
{
    private int _Digits = 4;

    public int Digits
    {
        get => _Digits;
        set => SetProperty<int>(ref _Digits, value);
    }

    private int _DecimalDigits = 0;

    public int DecimalDigits
    {
        get => _DecimalDigits;
        set => SetProperty<int>(ref _DecimalDigits, value);
    }

    public ProprieteDescriptionViewModel() : base()
    {
    }

    public override void BindToView()
    {
        base.BindToView();

        if (Entity.TypePropriete == CodeLibelles.TypePropriete.ObjDecimal || Entity.TypePropriete == CodeLibelles.TypePropriete.ObjInt)
        {
            if (Format.Contains("|") && Format.Length > 2)
            {
                DecimalDigits = int.Parse(Format.Split('|')[1]);
                // For example, "10|2" gives DecimalDigits 2 and Digits 10 - 2 = 8.
                Digits = int.Parse(Format.Split('|')[0]) - DecimalDigits;

            }
            else if (Format != "")
            {
                // For example, "6" gives Digits 6. An empty Format keeps the defaults of 4 and 0.
                Digits = int.Parse(Format);
            }
        }
    }
}
