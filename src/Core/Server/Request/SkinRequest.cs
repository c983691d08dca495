/*
 * Gets skin settings for a device with a GET whose query string carries the udid.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request {
	public sealed class SkinRequest : EmptyRequest {
		private string udid;
		
		public SkinRequest(string udid){
			this.udid=udid;
		}
		
		public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
			// The udid is appended as given, so "abc" gives /user/v2/skin.json?udid=abc.
			return "/user/v2/skin.json?udid="+udid;
        }
	}
}
