using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request {
	public sealed class SkinRequest : EmptyRequest {
		private string login;
		
		public SkinRequest(string login){
			this.login=login;
		}
		
		public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
			return "/user/v2/skin.json?udid="+login;
        }
	}
}
