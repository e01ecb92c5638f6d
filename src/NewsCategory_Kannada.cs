/*
 * Gives Kannada-script names to the same 219 numbered category slots, 0 through 218, that the
 * Japanese, Marathi and Nepali enums use. Kannada names cover most general topics and a few
 * places, and English names fill the rest. Because each value is set explicitly, moving or
 * deleting a member never renumbers its neighbours. Converting through int therefore maps a
 * category in one language onto the same slot in another.
 */
namespace HotNewsUpdates {
	public enum NewsCategory_Kannada {
		/// <summary>
		/// Zero is the default for this enum type, so a freshly created field, or the out parameter
		/// of a failed Enum.TryParse, holds NoCategory.
		/// </summary>
		NoCategory=0,
		
		ಪ್ರಮುಖಸುದ್ದಿಗಳು=1,
		MostRecentNews=2,
		
		ರಾಷ್ಟ್ರ=3,
		
		ವಿರಾಮ=4,
		
		ವ್ಯಾಪಾರ=5,
		
		ರಾಜಕೀಯ=6,
		
		ತಂತ್ರಜ್ಞಾನ=7,
		
		ಚಲನಚಿತ್ರಗಳು=8,
		ಕ್ರಿಕೆಟ್=9,
		
		ಕ್ರೀಡೆ=10,
		
		ಶಿಕ್ಷಣ=11,
		
		ಜೀವನಶೈಲಿ=12,
		
		ಆರೋಗ್ಯ=13,
		
		ಮನರಂಜನೆ=14,
		
		ವಿಜ್ಞಾನ=15,
		
		ವಿಶ್ವ=16,
		
		ಆಟೋಮೊಬೈಲ್=17,
		
		ವೀಡಿಯೊಗಳು=18,
		
		ಜನರು=19,
		ಸೆಲೆಬ್ರಿಟಿಸಂದರ್ಶನಗಳು=20,
		
		ಬಾಲಿವುಡ್=21,
		
		ಹಾಲಿವುಡ್=22,
		
		ಟಾಲಿವುಡ್=23,
		
		ಪೋಲಿವುಡ್=24,
		
		ಉದ್ಯಮ=25,
		
		ಪ್ರಯಾಣ=26,
		
		ಆರ್ಥಿಕತೆ=27,
		
		ಉದ್ಯೋಗಗಳು=28,
		
		ಮಾರುಕಟ್ಟೆಗಳು=29,
		
		ಬ್ಯಾಂಕಿಂಗ್=30,
		
		ಹಣಕಾಸು=31,
		
		ವಿಮೆ=32,
		
		ಸರಕುಗಳು=33,
		
		ವಿಶ್ವಮಾರುಕಟ್ಟೆ=34,
		
		ಕಂಪನಿಗಳು=35,
		
		ಕಲೆ=36,
		
		ಸಂಸ್ಕೃತಿ=37,
		
		ರಾಜ್ಯ=38,
		
		ನಗರ=39,
		Covid19=40,
		
		ಬಜೆಟ್=41,
		
		ದೂರದರ್ಶನ=42,
		
		ಕೃಷಿ=43,
		
		ಧರ್ಮ=44,
		
		ಗ್ಯಾಜೆಟ್ಗಳು=45,
		
		ಅಪರಾಧ=46,
		/// <summary>
		/// English and Kannada names are interleaved here. Events keeps value 47 as in the other
		/// enums, so code that compares numbers sees no difference between the scripts.
		/// </summary>
		Events=47,
		
		ಸಂಗೀತ=48,
		WebSeries=49,
		
		ಫ್ಯಾಷನ್=50,
		
		ಪಾಕವಿಧಾನಗಳು=51,
		Relationships=52,
		
		ಫೋಟೋಗಳು=53,
		RealEstate=54,
		IPL=55,
		Editorials=56,
		Employment=57,
		Elections=58,
		Weekend=59,
		Opinion=60,
		/// <summary>
		/// Enum.Parse matches names by exact text, so looking up value 61 by name in this enum
		/// needs this Kannada spelling, while the Japanese and Nepali enums use Bengaluru for 61.
		/// </summary>
		ಬೆಂಗಳೂರು=61,
		
		ಭೋಪಾಲ್=62,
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
		/// <summary>
		/// Slot 85 has a Kannada name here, but the other three enums use the English Maharashtra.
		/// A name-based lookup across enums fails for this slot, while casting the number 85
		/// matches.
		/// </summary>
		ಮಹಾರಾಷ್ಟ್ರ=85,
		
		UttarPradesh=86,
		Patiala=87,
		Jalandhar=88,
		Ahmedabad=89,
		Weather=90,
		/// <summary>
		/// Unknown3 to Unknown8 occupy 91–96 so the range has no holes. Without them,
		/// Enum.IsDefined would return false for those numbers and ToString would print digits.
		/// </summary>
		Unknown3=91,
		Unknown4=92,
		Unknown5=93,
		Unknown6=94,
		Unknown7=95,
		Unknown8=96,
		Horoscope=97,
		Cities=98,
		States=99,
		ಜ್ಯೋತಿಷ್ಯ=100,
		
		Climate=101,
		Europe=102,
		Regional=103,
		FrontPage=104,
		MutualFunds=105,
		Beauty=106,
		LifeLove=107,
		Career=108,
		Money=109,
		Investment=110,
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
		/// 218 is the top value. Casting from int is not range-checked, so
		/// (NewsCategory_Kannada)219 yields an undefined value, which Enum.IsDefined reports as
		/// false.
		/// </summary>
		Ripon=218,
	}
}
