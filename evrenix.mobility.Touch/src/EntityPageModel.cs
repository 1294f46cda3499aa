using core;
using data;
using dao;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace evrenix.mobility.Touch
{
}
