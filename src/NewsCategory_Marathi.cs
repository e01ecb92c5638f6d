/*
 * Carries the same 0–218 category numbering as the other language enums. Marathi names are used
 * for most general topics and many place names, and English names for the rest. Only the numbers
 * line up between these enums, not the names, even at 0. Code that moves a category between
 * languages has to cast through int rather than match names.
 */
namespace HotNewsUpdates {
	public enum NewsCategory_Marathi {
		/// <summary>
		/// Unlike the other three enums, slot 0 has a Marathi name here instead of NoCategory. It
		/// is still default(NewsCategory_Marathi), but Enum.Parse with "NoCategory" fails for this
		/// type.
		/// </summary>
		सामान्य=0,
		
		टॉपन्यूज=1,
		/// <summary>
		/// The underscores are part of the identifier, and Enum.ToString returns them as written.
		/// </summary>
		सर्वात_ताजी_बातमी=2,
		
		राष्ट्र=3,
		
		विश्रांती=4,
		
		व्यवसाय=5,
		
		राजकारण=6,
		
		तंत्रज्ञान=7,
		
		चित्रपट=8,
		
		क्रिकेट=9,
		
		खेळ=10,
		
		शिक्षण=11,
		
		जीवनशैली=12,
		
		आरोग्य=13,
		
		करमणूक=14,
		
		विज्ञान=15,
		
		विश्व=16,
		
		वाहन=17,
		
		व्हिडिओ=18,
		
		लोक=19,
		CelebrityInterviews=20,
		
		बॉलीवूड=21,
		
		हॉलीवूड=22,
		
		टॉलीवूड=23,
		
		पॉलीवूड=24,
		
		उद्योग=25,
		
		प्रवास=26,
		
		अर्थव्यवस्था=27,
		
		नोकर्या=28,
		
		बाजारपेठा=29,
		
		बँकिंग=30,
		
		वित्त=31,
		
		विमा=32,
		
		Commodities=33,
		WorldMarket=34,
		
		/// <summary>
		/// Spaces before the equals sign in this and a few other members are not part of the name,
		/// so Companies prints and parses without them.
		/// </summary>
		Companies =35,
		
		कला=36,
		
		संस्कृती=37,
		
		राज्य=38,
		
		शहर=39,
		Covid19=40,
		
		Budget=41,
		
		दूरदर्शन=42,
		
		शेती=43,
		
		Religion =44,
		
		गॅझेट=45,
		
		Crime  =46,
		
		Events =47,
		
		संगीत=48,
		WebSeries=49,
		
		फॅशन=50,
		
		पाककृती=51,
		Relationships=52,
		Photos=53,
		RealEstate=54,
		IPL=55,
		
		Editorials=56,
		Employment=57,
		Elections=58,
		Weekend=59,
		Opinion=60,
		/// <summary>
		/// Slots 61 to 77 have Devanagari names, 78 to 88 stay English, and 89 is Devanagari again.
		/// Value 71 is मुंबई here and Mumbai in the other enums, with the same number.
		/// </summary>
		बेंगलुरू=61,
		
		भोपाळ=62,
		
		चंदीगड=63,
		
		देहरादून=64,
		
		दिल्ली=65,
		
		गुरुग्राम=66,
		
		इंदूर=67,
		
		जयपूर=68,
		
		कोलकाता=69,
		
		लखनौ=70,
		
		मुंबई=71,
		
		नोएडा=72,
		
		इतरसंस्था=73,
		
		पटना=74,
		
		पुणे=75,
		
		रांची=76,
		
		उत्सव=77,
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
		
		अहमदाबाद=89,
		Weather=90,
		/// <summary>
		/// Unknown3 to Unknown8 hold 91–96 so every number up to 218 is defined. Without them,
		/// Enum.IsDefined would be false there and ToString would print digits.
		/// </summary>
		Unknown3=91,
		Unknown4=92,
		Unknown5=93,
		Unknown6=94,
		Unknown7=95,
		Unknown8=96,
		
		कुंडली=97,
		Cities=98,
		States=99,
		
		ज्योतिषशास्त्र=100,
		
		हवामान=101,
		
		युरोप=102,
		
		प्रादेशिक=103,
		FrontPage=104,
		
		MutualFunds =105,
		
		सौंदर्य=106,
		LifeLove=107,
		
		करिअर=108,
		
		पैसे=109,
		
		गुंतवणूक=110,
		Lollywood=111,
		Lahore=112,
		Islamabad=113,
		Quetta=114,
		Rawalpindi=115,
		Multan=116,
		Karachi=117,
		Gwader=118,
		Peshawar=119,
		
		आंध्रप्रदेश=120,
		
		तेलंगणा=121,
		Apps=122,
		
		गुजरात=123,
		
		झारखंड=124,
		
		छत्तीसगड=125,
		
		बिहार=126,
		
		मध्यप्रदेश=127,
		
		राजस्थान=128,
		
		हैदराबाद=129,
		
		हिमाचलप्रदेश=130,
		
		नवीदिल्ली=131,
		
		सिक्कीम=132,
		
		मणिपूर=133,
		
		आसाम=134,
		
		त्रिपुरा=135,
		
		उत्तराखंड=136,
		
		गोवा=137,
		
		केरळा=138,
		
		ओडिशा=139,
		
		कर्नाटक=140,
		
		मेघालय=141,
		
		तामिळनाडू=142,
		
		लडाख=143,
		
		/// <summary>
		/// This slot keeps its English name among Devanagari neighbours. The script of a name has
		/// no effect on its value, 144.
		/// </summary>
		AndamanAndNicobarIsland=144,
		
		पणजी=145,
		
		गांधीनगर=146,
		
		रायपूर=147,
		
		दिसपूर=148,
		
		आयझॉल=149,
		
		आगरतळा=150,
		
		कोहिमा=151,
		
		बंगलोर=152,
		
		भुवनेश्वर=153,
		
		तिरुवनंतपुरम=154,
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
		/// 218 is the highest defined value. A cast such as (NewsCategory_Marathi)219 is not
		/// range-checked and gives an undefined value.
		/// </summary>
		Ripon=218,
	}
}
