/*
 * Models the error object of a server response as common, system and math descriptions plus a map
 * of validation descriptions. ContainCode and GetErrorByCode search all four places by SysName.
 * ToString joins every present description into one line. State has no JsonProperty attribute and
 * is set through the constructor that takes a short.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class ErrorData
    {
        public ErrorData()
        {
        }

        public ErrorData(short state)
        {
            State = state;
        }
        
        [JsonProperty(PropertyName = "common")]
        public ErrorDescription CommonErrDesc { get; set; }

        [JsonProperty(PropertyName = "system")]
        public ErrorDescription SystemErrDesc { get; set; }

        [JsonProperty(PropertyName = "math")]
        public ErrorDescription MathErrDesc { get; set; }

        /// <summary>
        /// Each value is matched by its SysName; the key is used only by ToString.
        /// </summary>
        [JsonProperty(PropertyName = "validation")]
        public IDictionary<string, ErrorDescription> ValidationErrDesc { get; set; }
        
        public short State { get; set; }

        /// <summary>
        /// For each given code in turn, checks common, system, math and then every validation
        /// entry, and returns true at the first SysName that equals it. With no codes it returns
        /// false. For example, ContainCode("a", "b") is true when only a validation entry has
        /// SysName "b".
        /// </summary>
        public bool ContainCode(params string[] codes)
        {
            foreach (string code in codes)
            {
                if (CommonErrDesc != null && CommonErrDesc.SysName.Equals(code))
                    return true;

                if (SystemErrDesc != null && SystemErrDesc.SysName.Equals(code))
                    return true;

                if (MathErrDesc != null && MathErrDesc.SysName.Equals(code))
                    return true;

                if (ValidationErrDesc != null)
                    foreach (KeyValuePair<string, ErrorDescription> kvp in ValidationErrDesc)
                        if (kvp.Value.SysName.Equals(code))
                            return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike ContainCode, it keeps scanning after a match, so the last match wins. A
        /// validation entry overrides math, math overrides system and system overrides common.
        /// Returns null when nothing matches.
        /// </summary>
        public ErrorDescription GetErrorByCode(string code)
        {
            ErrorDescription errorDescription = null;
            
            if (CommonErrDesc != null && CommonErrDesc.SysName.Equals(code))
                errorDescription = CommonErrDesc;

            if (SystemErrDesc != null && SystemErrDesc.SysName.Equals(code))
                errorDescription = SystemErrDesc;

            if (MathErrDesc != null && MathErrDesc.SysName.Equals(code))
                errorDescription = MathErrDesc;

            if (ValidationErrDesc != null)
                foreach (KeyValuePair<string, ErrorDescription> kvp in ValidationErrDesc)
                    if (kvp.Value.SysName.Equals(code))
                        errorDescription = kvp.Value;

            return errorDescription;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Each present description adds "[SysName] => [Message], ", and validation entries add
            // their key too. The result therefore ends with a comma and a space, and it is empty
            // when no description is set.
            if (CommonErrDesc != null)
                sb.Append(string.Format("[{0}] => [{1}], ", CommonErrDesc.SysName, CommonErrDesc.Message));

            if (SystemErrDesc != null)
                sb.Append(string.Format("[{0}] => [{1}], ", SystemErrDesc.SysName, SystemErrDesc.Message));

            if (MathErrDesc != null)
                sb.Append(string.Format("[{0}] => [{1}], ", MathErrDesc.SysName, MathErrDesc.Message));

            if (ValidationErrDesc != null)
                foreach (KeyValuePair<string, ErrorDescription> kvp in ValidationErrDesc)
                    sb.Append(string.Format("[{0}:{1}] => [{2}], ", kvp.Key, kvp.Value.SysName, kvp.Value.Message));

            return sb.ToString();
        }
    }
}
