/*
 * Three kinds, with Default as value zero, so an unset TypeReleve field reads as Default.
 */
using System;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    public enum TypeReleve {
        Default,
        Compteur,
        Boolean
    }
}
