/*
 * Holds the intervention rows of one on-call zone: the object is the list itself, Astreintes
 * returns that same instance, and ZoneAstreinte labels it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Xamarin.Essentials;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.Models;
using data;
using dao;
using tools;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class ListAstreinte : List<ListInterventionModel>
    {
        public string ZoneAstreinte { get; set; }
        public List<ListInterventionModel> Astreintes { get => this; }
    }
}
