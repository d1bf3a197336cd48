/*
 * Groups the user's link strings together with the Cad365 company list that SessionManager uses to
 * switch companies and to read the current one.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    public class UserLinks
    {
        public string FastView { get; set; } = "";

        public List<Cad365CompanyInfo> Cad365 { get; set; } = new List<Cad365CompanyInfo>();

        public string UserCenter { get; set; } = "";

        /// <summary>
        /// 单位注册入口
        /// </summary>
        public string Cad365RegisterUrl { get; set; } = "";
    }
}
