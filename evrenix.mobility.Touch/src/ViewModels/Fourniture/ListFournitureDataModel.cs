/*
 * A list of model items with a Heading, usable as one titled group; FournituresModelItem returns
 * the list itself.
 */
using System.Collections.Generic;

using core;

namespace evrenix.mobility.Touch.ViewModels.Fourniture
{
    public class ListFournitureDataModel : List<ModelItem>
    {
        public string Heading { get; set; }
        public List<ModelItem> FournituresModelItem => this;
    }
}
