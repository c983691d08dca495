/*
 * Holds a version number and a map from string keys to int counts; ToString prints the map through
 * StringUtil.Dic2Str.
 */
using System;
using System.Collections.Generic;

namespace Core.Server.Response {
    public class FunUserBonusBundleResponse {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunUserBonusBundleResponse() { }

        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
	public override string ToString() {
            return string.Format("Version: {0}, " +
				 "Items: {1}",
				 Version,
				 StringUtil.Dic2Str(Items));
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	public int Version { get; set; }
	/// <summary>
	/// This is a public field rather than a property; Newtonsoft reads and writes public fields by
	/// default, so it still maps if the type is deserialized that way.
	/// </summary>
	public IDictionary<string, int> Items;
    }
}
