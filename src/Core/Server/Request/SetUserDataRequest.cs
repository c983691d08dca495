/*
 * Posts the user's personal details to /user/data.json. Eleven string properties, settable only
 * from outside, hold the values. CreateRequestParams maps each one to its form key. All eleven
 * keys are sent every time, with null for any property left unset.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class SetUserDataRequest : BaseRequest
    {
        public string LastName { private get; set; }

        public string FirstName { private get; set; }

        public string MiddleName { private get; set; }

        public string Sex { private get; set; }

        /// <summary>
        /// Kept as a string, so the caller decides its format; it is sent under b_dt.
        /// </summary>
        public string BirthDate { private get; set; }

        public string Country { private get; set; }

        public string City { private get; set; }

        public string Address { private get; set; }

        public string ZipCode { private get; set; }

        public string Mobile { private get; set; }

        /// <summary>
        /// Sent under the key goodtime.
        /// </summary>
        public string GoodTime { private get; set; }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/data.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

          protected override List<HttpRequestParam> CreateRequestParams()
        {
            // This order fixes the order of the form fields; ToString lists the same values but
            // puts address before city.
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("last_name", LastName),
                new HttpRequestParam("first_name", FirstName),
                new HttpRequestParam("middle_name", MiddleName),
                new HttpRequestParam("sex", Sex),
                new HttpRequestParam("b_dt", BirthDate),
                new HttpRequestParam("country", Country),
                new HttpRequestParam("city", City),
                new HttpRequestParam("address", Address),
                new HttpRequestParam("zip_code", ZipCode),
                new HttpRequestParam("mobile", Mobile),
                new HttpRequestParam("goodtime", GoodTime)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("LastName: {0}, FirstName: {1}, MiddleName: {2}, Sex: {3}, BirthDate: {4}, " +
                                 "Country: {5}, Address: {6}, City: {7}, ZipCode: {8}, Mobile: {9}, GoodTime: {10}",
                LastName, FirstName, MiddleName, Sex, BirthDate,
                Country, Address, City, ZipCode, Mobile, GoodTime);
        }
    }
}
