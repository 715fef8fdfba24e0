/*
 * A user's profile as read from JSON, together with the menu entries, language options and other
 * listed users that come with it. UserDetailResponse.Data carries a sequence of these. UserList
 * and MenuDetail, declared below, have no JsonProperty attributes and bind by property name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Cydanor.Business
{
	public class UserDetail
	{
		[JsonProperty("UserList")]
		public List<UserList> UserList { get;set;	}

		[JsonProperty("MenuDetails")]
		public List<MenuDetail> MenuDetails{ get;set;	}

		[JsonProperty("LanguageList")]
		public List<LanguageList> LanguageList { get;set;	}

		[JsonProperty("UserId")]
		public long UserId { get;set;	}

		[JsonProperty("InstanceId")]
		public long InstanceId { get;set;	}

		[JsonProperty("Name")]
		public string Name { get;set; }

		[JsonProperty("InstituteName")]
		public string InstituteName { get;set; }

		[JsonProperty("RoleName")]
		public string RoleName { get;set;	}

		[JsonProperty("Class")]
		public string Class { get;set;	}

		[JsonProperty("Section")]
		public string Section { get;set;	}

		[JsonProperty("MobilePhone")]
		public string MobilePhone { get;set;	}

		[JsonProperty("Email")]
		public string Email { get;set;	}

		[JsonProperty("RoleNumber")]
		public string RoleNumber { get;set;	}

		[JsonProperty("Photo")]
		public string Photo { get; set; }

		[JsonProperty("Address")]
		public string Address { get; set; }

		[JsonProperty("DOB")]
		public string DOB { get; set; }

		/// <summary>
		/// LogOut, ForceLogOut, ShowMultipleProfile, showbirthdayflag, EnableeditProfile and
		/// ShowMessage are ints, while ShowInstituteFlag is a bool. Code reading these values must
		/// use each property's own type.
		/// </summary>
		[JsonProperty("LogOut")]
		public int LogOut { get; set; }

		[JsonProperty("ForceLogOut")]
		public int ForceLogOut { get; set; }

		[JsonProperty("MenuBackground")]
		public string MenuBackground { get; set; }

		[JsonProperty("FrontPageText")]
		public string FrontPageText { get; set; }

		[JsonProperty("ClassificationName")]
		public string ClassificationName { get; set; }

		[JsonProperty("SubClassificationName")]
		public string SubClassificationName { get; set; }

		[JsonProperty("ShowMultipleProfile")]
		public int ShowMultipleProfile { get; set; }

		[JsonProperty("ShowInstituteFlag")]
		public bool ShowInstituteFlag { get; set; }

		/// <summary>
		/// The JSON key "LogoURL" differs from the property name InstituteLogoURL. Renaming the
		/// property keeps the wire key, but changing the attribute breaks binding.
		/// </summary>
		[JsonProperty("LogoURL")]
		public string InstituteLogoURL { get; set; }

        [JsonProperty("BloodGroup")]
        public string BloodGroup { get; set; }

        /// <summary>
        /// This JSON key is all lower-case, and that spelling is what serialization writes.
        /// </summary>
        [JsonProperty("showbirthdayflag")]
        public int showbirthdayflag { get; set; }

        [JsonProperty("BirthdayURL")]
        public string BirthdayURL { get; set; }

        [JsonProperty("EditProfileLinkName")]
        public string EditProfileLinkName { get; set; }

        [JsonProperty("EditProfileURL")]
        public string EditProfileURL { get; set; }

        [JsonProperty("EnableeditProfile")]
        public int EnableeditProfile { get; set; }

        [JsonProperty("AlertMessage")]
        public string AlertMessage { get; set; }

        [JsonProperty("ShowMessage")]
        public int ShowMessage { get; set; }
        
	}

	/// <summary>
	/// UserId is an int here, unlike the long UserId in UserDetail, so listed ids must stay within
	/// 2,147,483,647.
	/// </summary>
	public class UserList
	{

		public int UserId { get; set; }

		public string Name { get; set; }

	}
	/// <summary>
	/// Holds the same menu fields as MenuClass plus MenuTextColor.
	/// </summary>
	public class MenuDetail
	{
		public int InstanceMobileMenuId { get; set; }
		public int RoleId { get; set; }
		public int MenuTypeID { get; set; }
		public string MenuName { get; set; }
		public string MenuDescription { get; set; }
		public string MenuURL { get; set; }
		public string ImageURL { get; set; }
		public int DisplayOrder { get; set; }
		public string RoleName { get; set; }
		public int Batch { get; set; }
		public string MenuTextColor { get; set; }
	}
}
