/*
 * Defines a numbered set of news categories, topics and places whose member names mix Japanese
 * words with English ones. Every member has an explicit value, running without gaps from 0 to 218.
 * The same numbers are used in the Kannada, Marathi and Nepali enums, so a value converted through
 * int lands on the matching slot in another language's enum. For example, 71 is Mumbai in each of
 * them.
 */
namespace HotNewsUpdates {
	public enum NewsCategory_Japanese {
		/// <summary>
		/// Value 0 is also default(NewsCategory_Japanese), so an unset field, or the out result of
		/// a failed Enum.TryParse, reads as NoCategory.
		/// </summary>
		NoCategory=0,
		
		/// <summary>
		/// Enum.ToString returns these identifiers exactly as written, so text built from a
		/// category shows Japanese and English names side by side. Renaming a member changes that
		/// text and breaks Enum.Parse calls that pass the old name, while the number stays the
		/// same.
		/// </summary>
		トップニュース=1,
		MostRecentNews=2,
		
		国家=3,
		
		レジャー=4,
		
		仕事=5,
		
		政治=6,
		
		テクノロジー=7,
		
		映画=8,
		
		クリケット=9,
		
		スポーツ=10,
		
		教育=11,
		
		ライフスタイル=12,
		
		健康=13,
		
		エンターテイメント=14,
		
		化学=15,
		
		世界=16,
		
		自動車=17,
		
		動画=18,
		
		人々=19,
		CelebrityInterviews=20,
		
		ボリーウッド=21,
		
		ハリウッド=22,
		
		TollyWood=23,
		
		PollyWood=24,
		
		業界=25,
		
		トラベル=26,
		
		経済=27,
		
		ジョブ=28,
		
		マーケット=29,
		
		バンキング=30,
		
		ファイナンス=31,
		
		保険=32,
		
		商品=33,
		
		ワールドマーケット=34,
		
		/// <summary>
		/// The space before the equals sign is not part of the identifier, so this member prints
		/// and parses without it.
		/// </summary>
		企業 =35,
		
		美術=36,
		
		文化=37,
		
		State=38,
		
		City=39,
		Covid19=40,
		
		バジェット=41,
		
		テレビ=42,
		
		農業 =43,
		
		宗教 =44,
		
		ガジェット=45,
		
		犯罪 =46,
		
		イベント=47,
		
		音楽 =48,
		WebSeries=49,
		
		ファッション=50,
		
		レシピ=51,
		関係=52,
		写真=53,
		不動産=54,
		IPL=55,
		
		社説 =56,
		雇用=57,
		Elections=58,
		
		週末 =59,
		
		意見=60,
		/// <summary>
		/// From here to 89 the names are English, with the same text as in the Nepali enum, so
		/// Enum.Parse with one of these names succeeds for both types.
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
		
		天気=90,
		/// <summary>
		/// Unknown3 to Unknown8 fill slots 91 to 96, so Enum.IsDefined is true across the whole
		/// 0–218 range and ToString prints a name rather than bare digits for these values.
		/// </summary>
		Unknown3=91,
		Unknown4=92,
		Unknown5=93,
		Unknown6=94,
		Unknown7=95,
		Unknown8=96,
		
		ホロスコープ=97,
		Cities=98,
		States=99,
		
		占星術=100,
		
		気候=101,
		
		ヨーロッパ=102,
		
		地域 =103,
		FrontPage=104,
		MutualFunds=105,
		
		美しさ =106,
		LifeLove=107,
		
		キャリア=108,
		
		お金 =109,
		
		投資 =110,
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
		/// 218 is the highest value. A cast from int is not range-checked, so
		/// (NewsCategory_Japanese)219 gives an undefined value whose ToString is "219".
		/// </summary>
		Ripon=218,
	}
}
