/*
 * Carries the company block of a login response. SessionManager copies TokenResult.Company into
 * the session's CurrentCompany, and SessionStorageService saves it with the rest of the session.
 */
using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    public class CompanyInfo
    {
        public int CompanyId { get; set; }

        public string CompanyName { get; set; } = string.Empty;

        public int OwnerId { get; set; }

        public int Role { get; set; }

        public int CompanyStatus { get; set; }

        public int LimitStatus { get; set; }

        public int SurplusDays { get; set; }

        public long EndTime { get; set; } = 0;

        public string RealEndTime { get; set; } = string.Empty;

        public int ActiveStatus { get; set; }

        public int FreezeStatus { get; set; }
    }
}
