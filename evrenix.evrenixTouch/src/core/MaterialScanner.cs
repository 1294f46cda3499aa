/*
 * Receives barcode scan broadcasts and passes the scanned text to the main activity.
 * HoneyWellReceiver accepts only intents whose action equals BROADCASTHONEYWELL, reads the "data"
 * extra, labels it QR_CODE or CODE_39, and calls OnMaterialScan on CurrentActivity, which must be
 * set when the receiver is registered.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using evrenix.mobility.Touch.Cultures;
using Android.OS;
using evrenix.pelneLio;
using Android.Content.PM;
using Android.Content.Res;

namespace core
{
    public class MaterialScanner
    {
        public static readonly string BROADCASTHONEYWELL = "honeywell.scanner.EVENT";

        public abstract class EvrenixBroadCastReceiver : BroadcastReceiver
        {
            public Activity CurrentActivity { get; set; }
        }

        public class HoneyWellReceiver : EvrenixBroadCastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                var action = intent.Action;
                if (action.Equals(MaterialScanner.BROADCASTHONEYWELL))
                {
                    var code = intent.GetStringExtra("data");
                    
                    string typeCode = string.Empty;
                    // Nothing is passed on when no activity is set, the data is empty, or the data
                    // is "READ_FAIL".
                    if(CurrentActivity!=null && !string.IsNullOrEmpty(code) && code != "READ_FAIL")
                    {
                        // typeCode is still empty at this point, so only the "ShapeType" test
                        // decides the label: text containing it is QR_CODE, and anything else is
                        // CODE_39.
                        if (typeCode == "QR CODE" || code.Contains("ShapeType") == true)
                        {
                            typeCode = "QR_CODE";
                        }
                        else
                        {
                            typeCode = "CODE_39";
                        }

                        ((MainActivity)CurrentActivity).OnMaterialScan(code, typeCode);
                    }
                }
            }
        }
               
    }
}
