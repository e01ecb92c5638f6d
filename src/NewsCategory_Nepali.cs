/*
 * Maps Nepali names onto the shared 0–218 category numbering used by the Japanese, Kannada and
 * Marathi enums. Topic sections up to 60, and a few later ones, are in Devanagari, while most
 * place names are English. Each member's value is explicit, so the numbers, not the names, are
 * what stay the same across the four enums. For example, 16 has a different name in every file but
 * the same slot.
 */
namespace HotNewsUpdates {
	public enum NewsCategory_Nepali {
		/// <summary>
		/// Zero is default(NewsCategory_Nepali), so an uninitialised field or a failed
		/// Enum.TryParse result reads as NoCategory.
		/// </summary>
		NoCategory=0,
		
		/// <summary>
		/// Underscores join the words in several names here, and Enum.ToString and Enum.Parse both
		/// use each name exactly as written, underscores included.
		/// </summary>
		शीर्ष_समाचार=1,
		MostRecentNews=2,
		
		राष्ट्र=3,
		
		फुर्सद=4,
		
		व्यापार=5,
		
		राजनीति=6,
		
		प्रविधि=7,
		
		चलचित्रहरू=8,
		
		क्रिकेट=9,
		
		खेलकुद=10,
		
		शिक्षा=11,
		
		जीवन_शैली=12,
		
		स्वास्थ्य=13,
		
		मनोरञ्जन=14,
		
		विज्ञान=15,
		
		संसार=16,
		
		अटोमोबाइल=17,
		
		भिडियोहरू=18,
		
		मानिसहरू=19,
		सेलिब्रेटी_साक्षात्कार=20,
		
		बलिउड=21,
		
		हलिउड=22,
		
		टोलिवुड=23,
		
		पोलिवुड=24,
		
		उद्योग=25,
		
		यात्रा=26,
		
		अर्थतन्त्र=27,
		
		जागिरहरू=28,
		
		बजारहरू=29,
		
		बैंकिङ=30,
		
		वित्त=31,
		
		बीमा=32,
		
		कमोडिटीहरू=33,
		
		विश्व_बजार=34,
		
		कम्पनीहरु=35,
		
		कला=36,
		
		संस्कृति=37,
		
		राज्य=38,
		
		सहर=39,
		/// <summary>
		/// Value 40 has a Devanagari name here, where the other three enums use Covid19. A lookup
		/// by the English name fails in this enum, but the number 40 still matches.
		/// </summary>
		कोभिड१९=40,
		
		बजेट=41,
		
		टेलिभिजन=42,
		
		कृषि=43,
		
		धर्म=44,
		
		ग्याजेटहरू=45,
		
		अपराध=46,
		
		घटनाहरू=47,
		
		संगीत=48,
		वेबसिरीज=49,
		
		फेसन=50,
		
		रेसिपीहरू=51,
		सम्बन्धहरू=52,
		
		फोटोहरू=53,
		रियल_इस्टेट=54,
		IPL=55,
		
		सम्पादकीयहरू=56,
		रोजगारी=57,
		चुनाव=58,
		
		सप्ताहन्त=59,
		
		राय=60,
		/// <summary>
		/// Slots 61 to 89 use English names with the same text as in the Japanese enum, so
		/// Enum.Parse with one of these names succeeds for both types. For example, 71 is Mumbai in
		/// each.
		/// </summary>
		Bengaluru=61,
		Bhopal=62,
		Chandigarh=63,
		Dehradun=64,
		Delhi=65,
		Gurugram=66,
		Indore=67,
		Jaipur=68,
		Kolkata=69,
		Lucknow=70,
		Mumbai=71,
		Noida=72,
		OtherCities=73,
		Patna=74,
		Pune=75,
		Ranchi=76,
		Festival=77,
		Ludhiana=78,
		Bathinda=79,
		Amritsar=80,
		Himachal=81,
		Punjab=82,
		Haryana=83,
		WestBengal=84,
		Maharashtra=85,
		UttarPradesh=86,
		Patiala=87,
		Jalandhar=88,
		Ahmedabad=89,
		
		मौसम=90,
		/// <summary>
		/// Unknown3 to Unknown8 occupy 91–96 so the numbering has no gaps. Enum.IsDefined stays
		/// true for these values, and ToString prints a name for them.
		/// </summary>
		Unknown3=91,
		Unknown4=92,
		Unknown5=93,
		Unknown6=94,
		Unknown7=95,
		Unknown8=96,
		
		राशिफल=97,
		Cities=98,
		States=99,
		
		ज्योतिष=100,
		
		जलवायु=101,
		
		युरोप=102,
		Regional=103,
		FrontPage=104,
		MutualFunds=105,
		
		सौन्दर्य=106,
		/// <summary>
		/// Slot 107 has a Nepali name here, while the Japanese, Kannada and Marathi enums use
		/// LifeLove. Cross-language conversion for this slot works through the number, not the
		/// name.
		/// </summary>
		जीवन_प्रेम=107,
		
		क्यारियर=108,
		
		पैसा=109,
		
		लगानी=110,
		Lollywood=111,
		Lahore=112,
		Islamabad=113,
		Quetta=114,
		Rawalpindi=115,
		Multan=116,
		Karachi=117,
		Gwader=118,
		Peshawar=119,
		AndhraPradesh=120,
		Telangana=121,
		Apps=122,
		Gujarat=123,
		Jharkhand=124,
		Chhattisgarh=125,
		Bihar=126,
		MadhyaPradesh=127,
		Rajasthan=128,
		Hyderabad=129,
		HimachalPradesh=130,
		NewDelhi=131,
		Sikkim=132,
		Manipur=133,
		Assam=134,
		Tripura=135,
		Uttarakhand=136,
		Goa=137,
		Kerala=138,
		Odisha=139,
		Karnataka=140,
		Meghalaya=141,
		TamilNadu=142,
		Ladakh=143,
		AndamanAndNicobarIsland=144,
		Panaji=145,
		Gandhinagar=146,
		Raipur=147,
		Dispur=148,
		Aizawl=149,
		Agartala=150,
		Kohima=151,
		Bangalore=152,
		Bhubaneshwar=153,
		Thiruvananthapuram=154,
		NewYork=155,
		LosAngeles=156,
		Chicago=157,
		Houston=158,
		Phoenix=159,
		Philadelphia=160,
		SanAntonio=161,
		SanDiego=162,
		Dallas=163,
		SanJose=164,
		Austin=165,
		Jacksonville=166,
		FortWorth=167,
		Columbus=168,
		Indianapolis=169,
		Charlotte=170,
		SanFrancisco=171,
		Seattle=172,
		Denver=173,
		Washington=174,
		NashvilleDavidson=175,
		Boston=176,
		Portland=177,
		LasVegas=178,
		Ottawa=179,
		Edmonton=180,
		Victoria=181,
		Winnipeg=182,
		Fredericton=183,
		StJohns=184,
		Halifax=185,
		Toronto=186,
		Charlottetown=187,
		QuebecCity=188,
		Regina=189,
		Yellowknife=190,
		Iqaluit=191,
		Whitehorse=192,
		Aberdeen=193,
		Armagh=194,
		Bangor=195,
		Bath=196,
		Belfast=197,
		Birmingham=198,
		Bradford=199,
		Bristol=200,
		Cambridge=201,
		Canterbury=202,
		Cardiff=203,
		Carlisle=204,
		Chelmsford=205,
		Chester=206,
		Chichester=207,
		Colchester=208,
		Coventry=209,
		Derby=210,
		Derry=211,
		Doncaster=212,
		Dundee=213,
		Dunfermline=214,
		Glasgow=215,
		London=216,
		Oxford=217,
		/// <summary>
		/// 218 is the top value. Casting a larger int, such as 219, is not range-checked and
		/// produces an undefined value.
		/// </summary>
		Ripon=218,
	}
}
