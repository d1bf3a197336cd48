/*
 * Watches the browser address for button markers. On a match, it stores the mapped button number
 * as XML in the result file and asks the client to close.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    internal class GenerevmeRaService : BrowserServiceBase
    {
        private readonly Dictionary<string, generalResult.Buttons> _buttonDefinitions;
        private generalResult _result = new generalResult();

        public GenerevmeRaService(browserData inputData, string url) : base(inputData, url)
        {
            // Keys are lower-case because the address is lowered before matching. Both $ok$ and
            // result_ok map to ok, and $continue$ maps to logOut.
            _buttonDefinitions = new Dictionary<string, generalResult.Buttons>
            {
                { "$trial$", generalResult.Buttons.trial },
                { "$serial$", generalResult.Buttons.serial },
                { "$signin$", generalResult.Buttons.signIn },
                { "$close$", generalResult.Buttons.close },
                { "$continue$", generalResult.Buttons.logOut },
                { "$ok$", generalResult.Buttons.ok },
                { "$cancel$", generalResult.Buttons.cancel },

                { "result_ok", generalResult.Buttons.ok },
                { "result_cancel", generalResult.Buttons.cancel },
            };
        }

        public override void OnAddressChanged(string newUrl)
        {
            if (!newUrl.Contains("?"))
            {
                return;
            }

            // Example: an address ending in ?Result_OK becomes ?result_ok, matches result_ok and
            // records 4.
            newUrl = newUrl.ToLower();

            foreach (var buttonDefinition in _buttonDefinitions)
            {
                if (!newUrl.Contains(buttonDefinition.Key))
                {
                    continue;
                }

                _result._selectedButton = (int)buttonDefinition.Value;

                break;
            }

            // _result lives as long as the service. Once a button has been recorded, any later
            // address containing '?' writes that value again, even without a new match.
            if (_result._selectedButton < 0)
            {
                return;
            }

            XmlSerializer ser = new XmlSerializer(typeof(generalResult));

            using (var stream = File.Create(_resultFilePath))
            {
                ser.Serialize(stream, _result);
            }
            CloseApp();
        }
    }
}
