using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace EvmeRa.WPF.Model
{
    /// <summary>
    /// Represents a Javascript function.
    /// </summary>
    public class GoogleMapsEventArgs : EventArgs
    {
        private string functionName;
        private List<object> functionParams = new List<object>();

        public string FunctionName { get => functionName; set => functionName = value; }
        public List<object> FunctionParams { get => functionParams; set => functionParams = value; }

        /// <summary>
        /// Function without a name or parameters.
        /// </summary>
        public GoogleMapsEventArgs()
        {
            this.functionName = String.Empty;
        }

        /// <summary>
        /// Function with a name.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        public GoogleMapsEventArgs(string functionName)
        {
            this.functionName = functionName;
        }

        /// <summary>
        /// Function with name and parameters.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="functionParams">Parameters of the function.</param>
        public GoogleMapsEventArgs(string functionName, List<Object> functionParams)
        {
            this.functionName = functionName;
            FunctionParams = functionParams;
        }

        /// <summary>
        /// Appends a parameter to the existing list of parameters.
        /// </summary>
        /// <param name="param">Random parameter</param>
        public void AddParameter(object param)
        {
            functionParams.Add(param);
        }

        /// <summary>
        /// Returns the function as a string connecting name and its parameters.
        /// Example: FunctionName + "(" + params.ToString() + ")".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(functionName + "(");
            for (int i = 0; i < functionParams.Count; i++)
            {
                if (functionParams[i] is double)
                    sb.Append(((double)functionParams[i]).ToString(CultureInfo.InvariantCulture) ?? "");
                else
                    sb.Append(String.Format("{0}", functionParams[i]));

                if (i < functionParams.Count - 1)
                {
                    sb.Append(", ");
                }
            }
            sb.Append(");");
            return sb.ToString();
        }
    }
}
