/*
 * Converts a country given in any one of four forms (full name, two-letter code, three-letter code
 * or three-digit number) into its full entry or into another of those forms. A fixed table of
 * CountryCode rows and four hash indexes over it live in static fields, built on first use by
 * _init and shared by every caller afterwards. LookupCountryCodeInfo picks one index from the
 * input's length and content, and each of the four Lookup wrappers calls it and returns one field
 * of the entry it finds. Matching is exact and case-sensitive, and a null input or any miss gives
 * null. Callers need no set-up call, because every public method reaches _init through
 * LookupCountryCodeInfo.
 */
using System.Collections;

using Com.Sellato.Utils;

namespace Com.Sellato.Utils
{
  /// <summary>
  /// All state is static, so every caller in the process shares one table and one set of indexes.
  /// </summary>
  public class Iso3166CountryCodes
  {
    /// <summary>
    /// Keeps the rows in the order they are added, and also marks whether the table is built: _init
    /// returns at once when this is non-null.
    /// </summary>
    private static IList countryCodes = null;
    /// <summary>
    /// Maps each exact full name, as written in the row, to its entry, so "GERMANY" finds its row
    /// but "Germany" does not.
    /// </summary>
    private static IDictionary fullMap = null;
    /// <summary>
    /// Maps each two-letter code, such as "DE", to its entry; reached only for inputs of length 2.
    /// </summary>
    private static IDictionary digraphMap = null;
    /// <summary>
    /// Maps each three-letter code, such as "DEU", to its entry; reached for three-character inputs
    /// not sent to the numeric index.
    /// </summary>
    private static IDictionary trigraphMap = null;
    /// <summary>
    /// Maps each numeric code, stored as a three-character string such as "276", to its entry, so
    /// leading zeros are part of the key.
    /// </summary>
    private static IDictionary numberMap = null;
    
    /// <summary>
    /// Builds the list and the four indexes once. Later calls return at the first check, so the
    /// whole table costs one build per process. Calls are synchronized, so a second thread waits
    /// until the maps are built.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    private static void _init() {
      // The list is assigned before any row is added, but the lock keeps other callers out until
      // the whole build below is done, so no lookup sees a half-filled table.
      if (countryCodes != null) return;
      countryCodes = new ArrayList();
      // Each row is full name, two-letter code, three-letter code and number, in that order. The
      // order of these Add calls sets only the list order and does not affect lookups. A new row
      // must not reuse a value that another row already has in the same column, or the index build
      // below throws.
      countryCodes.Add(new CountryCode("AFGHANISTAN","AF","AFG","004"));
      countryCodes.Add(new CountryCode("ALBANIA","AL","ALB","008"));
      countryCodes.Add(new CountryCode("ALGERIA","DZ","DZA","012"));
      countryCodes.Add(new CountryCode("AMERICAN SAMOA","AS","ASM","016"));
      countryCodes.Add(new CountryCode("ANDORRA","AD","AND","020"));
      countryCodes.Add(new CountryCode("ANGOLA","AO","AGO","024"));
      countryCodes.Add(new CountryCode("ANGUILLA","AI","AIA","660"));
      countryCodes.Add(new CountryCode("ANTARCTICA","AQ","ATA","010"));
      countryCodes.Add(new CountryCode("ANTIGUA AND BARBUDA","AG","ATG","028"));
      countryCodes.Add(new CountryCode("ARGENTINA","AR","ARG","032"));
      countryCodes.Add(new CountryCode("ARMENIA","AM","ARM","051"));
      countryCodes.Add(new CountryCode("ARUBA","AW","ABW","533"));
      countryCodes.Add(new CountryCode("AUSTRALIA","AU","AUS","036"));
      countryCodes.Add(new CountryCode("AUSTRIA","AT","AUT","040"));
      countryCodes.Add(new CountryCode("AZERBAIJAN","AZ","AZE","031"));
      countryCodes.Add(new CountryCode("BAHAMAS","BS","BHS","044"));
      countryCodes.Add(new CountryCode("BAHRAIN","BH","BHR","048"));
      countryCodes.Add(new CountryCode("BANGLADESH","BD","BGD","050"));
      countryCodes.Add(new CountryCode("BARBADOS","BB","BRB","052"));
      countryCodes.Add(new CountryCode("BELARUS","BY","BLR","112"));
      countryCodes.Add(new CountryCode("BELGIUM","BE","BEL","056"));
      countryCodes.Add(new CountryCode("BELIZE","BZ","BLZ","084"));
      countryCodes.Add(new CountryCode("BENIN","BJ","BEN","204"));
      countryCodes.Add(new CountryCode("BERMUDA","BM","BMU","060"));
      countryCodes.Add(new CountryCode("BHUTAN","BT","BTN","064"));
      countryCodes.Add(new CountryCode("BOLIVIA","BO","BOL","068"));
      countryCodes.Add(new CountryCode("BOSNIA AND HERZEGOWINA","BA","BIH","070"));
      countryCodes.Add(new CountryCode("BOTSWANA","BW","BWA","072"));
      countryCodes.Add(new CountryCode("BOUVET ISLAND","BV","BVT","074"));
      countryCodes.Add(new CountryCode("BRAZIL","BR","BRA","076"));
      countryCodes.Add(new CountryCode("BRITISH INDIAN OCEAN TERRITORY","IO","IOT","086"));
      countryCodes.Add(new CountryCode("BRUNEI DARUSSALAM","BN","BRN","096"));
      countryCodes.Add(new CountryCode("BULGARIA","BG","BGR","100"));
      countryCodes.Add(new CountryCode("BURKINA FASO","BF","BFA","854"));
      countryCodes.Add(new CountryCode("BURUNDI","BI","BDI","108"));
      countryCodes.Add(new CountryCode("CAMBODIA","KH","KHM","116"));
      countryCodes.Add(new CountryCode("CAMEROON","CM","CMR","120"));
      countryCodes.Add(new CountryCode("CANADA","CA","CAN","124"));
      countryCodes.Add(new CountryCode("CAPE VERDE","CV","CPV","132"));
      countryCodes.Add(new CountryCode("CAYMAN ISLANDS","KY","CYM","136"));
      countryCodes.Add(new CountryCode("CENTRAL AFRICAN REPUBLIC","CF","CAF","140"));
      countryCodes.Add(new CountryCode("CHAD","TD","TCD","148"));
      countryCodes.Add(new CountryCode("CHILE","CL","CHL","152"));
      countryCodes.Add(new CountryCode("CHINA","CN","CHN","156"));
      countryCodes.Add(new CountryCode("CHRISTMAS ISLAND","CX","CXR","162"));
      countryCodes.Add(new CountryCode("COCOS (KEELING) ISLANDS","CC","CCK","166"));
      countryCodes.Add(new CountryCode("COLOMBIA","CO","COL","170"));
      countryCodes.Add(new CountryCode("COMOROS","KM","COM","174"));
      countryCodes.Add(new CountryCode("CONGO","CG","COG","178"));
      countryCodes.Add(new CountryCode("CONGO, THE DEMOCRATIC REPUBLIC OF THE","CD","COD","180"));
      countryCodes.Add(new CountryCode("COOK ISLANDS","CK","COK","184"));
      countryCodes.Add(new CountryCode("COSTA RICA","CR","CRI","188"));
      countryCodes.Add(new CountryCode("COTE D'IVOIRE","CI","CIV","384"));
      countryCodes.Add(new CountryCode("CROATIA (local name: Hrvatska)","HR","HRV","191"));
      countryCodes.Add(new CountryCode("CUBA","CU","CUB","192"));
      countryCodes.Add(new CountryCode("CYPRUS","CY","CYP","196"));
      countryCodes.Add(new CountryCode("CZECH REPUBLIC","CZ","CZE","203"));
      countryCodes.Add(new CountryCode("DENMARK","DK","DNK","208"));
      countryCodes.Add(new CountryCode("DJIBOUTI","DJ","DJI","262"));
      countryCodes.Add(new CountryCode("DOMINICA","DM","DMA","212"));
      countryCodes.Add(new CountryCode("DOMINICAN REPUBLIC","DO","DOM","214"));
      countryCodes.Add(new CountryCode("EAST TIMOR","TP","TMP","626"));
      countryCodes.Add(new CountryCode("ECUADOR","EC","ECU","218"));
      countryCodes.Add(new CountryCode("EGYPT","EG","EGY","818"));
      countryCodes.Add(new CountryCode("EL SALVADOR","SV","SLV","222"));
      countryCodes.Add(new CountryCode("EQUATORIAL GUINEA","GQ","GNQ","226"));
      countryCodes.Add(new CountryCode("ERITREA","ER","ERI","232"));
      countryCodes.Add(new CountryCode("ESTONIA","EE","EST","233"));
      countryCodes.Add(new CountryCode("ETHIOPIA","ET","ETH","231"));
      countryCodes.Add(new CountryCode("FALKLAND ISLANDS (MALVINAS)","FK","FLK","238"));
      countryCodes.Add(new CountryCode("FAROE ISLANDS","FO","FRO","234"));
      countryCodes.Add(new CountryCode("FIJI","FJ","FJI","242"));
      countryCodes.Add(new CountryCode("FINLAND","FI","FIN","246"));
      countryCodes.Add(new CountryCode("FRANCE","FR","FRA","250"));
      countryCodes.Add(new CountryCode("FRANCE, METROPOLITAN","FX","FXX","249"));
      countryCodes.Add(new CountryCode("FRENCH GUIANA","GF","GUF","254"));
      countryCodes.Add(new CountryCode("FRENCH POLYNESIA","PF","PYF","258"));
      countryCodes.Add(new CountryCode("FRENCH SOUTHERN TERRITORIES","TF","ATF","260"));
      countryCodes.Add(new CountryCode("GABON","GA","GAB","266"));
      countryCodes.Add(new CountryCode("GAMBIA","GM","GMB","270"));
      countryCodes.Add(new CountryCode("GEORGIA","GE","GEO","268"));
      countryCodes.Add(new CountryCode("GERMANY","DE","DEU","276"));
      countryCodes.Add(new CountryCode("GHANA","GH","GHA","288"));
      countryCodes.Add(new CountryCode("GIBRALTAR","GI","GIB","292"));
      countryCodes.Add(new CountryCode("GREECE","GR","GRC","300"));
      countryCodes.Add(new CountryCode("GREENLAND","GL","GRL","304"));
      countryCodes.Add(new CountryCode("GRENADA","GD","GRD","308"));
      countryCodes.Add(new CountryCode("GUADELOUPE","GP","GLP","312"));
      countryCodes.Add(new CountryCode("GUAM","GU","GUM","316"));
      countryCodes.Add(new CountryCode("GUATEMALA","GT","GTM","320"));
      countryCodes.Add(new CountryCode("GUINEA","GN","GIN","324"));
      countryCodes.Add(new CountryCode("GUINEA-BISSAU","GW","GNB","624"));
      countryCodes.Add(new CountryCode("GUYANA","GY","GUY","328"));
      countryCodes.Add(new CountryCode("HAITI","HT","HTI","332"));
      countryCodes.Add(new CountryCode("HEARD AND MC DONALD ISLANDS","HM","HMD","334"));
      countryCodes.Add(new CountryCode("HOLY SEE (VATICAN CITY STATE)","VA","VAT","336"));
      countryCodes.Add(new CountryCode("HONDURAS","HN","HND","340"));
      countryCodes.Add(new CountryCode("HONG KONG","HK","HKG","344"));
      countryCodes.Add(new CountryCode("HUNGARY","HU","HUN","348"));
      countryCodes.Add(new CountryCode("ICELAND","IS","ISL","352"));
      countryCodes.Add(new CountryCode("INDIA","IN","IND","356"));
      countryCodes.Add(new CountryCode("INDONESIA","ID","IDN","360"));
      countryCodes.Add(new CountryCode("IRAN (ISLAMIC REPUBLIC OF)","IR","IRN","364"));
      countryCodes.Add(new CountryCode("IRAQ","IQ","IRQ","368"));
      countryCodes.Add(new CountryCode("IRELAND","IE","IRL","372"));
      countryCodes.Add(new CountryCode("ISRAEL","IL","ISR","376"));
      countryCodes.Add(new CountryCode("ITALY","IT","ITA","380"));
      countryCodes.Add(new CountryCode("JAMAICA","JM","JAM","388"));
      countryCodes.Add(new CountryCode("JAPAN","JP","JPN","392"));
      countryCodes.Add(new CountryCode("JORDAN","JO","JOR","400"));
      countryCodes.Add(new CountryCode("KAZAKHSTAN","KZ","KAZ","398"));
      countryCodes.Add(new CountryCode("KENYA","KE","KEN","404"));
      countryCodes.Add(new CountryCode("KIRIBATI","KI","KIR","296"));
      countryCodes.Add(new CountryCode("KOREA, DEMOCRATIC PEOPLE'S REPUBLIC OF","KP","PRK","408"));
      countryCodes.Add(new CountryCode("KOREA, REPUBLIC OF","KR","KOR","410"));
      countryCodes.Add(new CountryCode("KUWAIT","KW","KWT","414"));
      countryCodes.Add(new CountryCode("KYRGYZSTAN","KG","KGZ","417"));
      countryCodes.Add(new CountryCode("LAO PEOPLE'S DEMOCRATIC REPUBLIC","LA","LAO","418"));
      countryCodes.Add(new CountryCode("LATVIA","LV","LVA","428"));
      countryCodes.Add(new CountryCode("LEBANON","LB","LBN","422"));
      countryCodes.Add(new CountryCode("LESOTHO","LS","LSO","426"));
      countryCodes.Add(new CountryCode("LIBERIA","LR","LBR","430"));
      countryCodes.Add(new CountryCode("LIBYAN ARAB JAMAHIRIYA","LY","LBY","434"));
      countryCodes.Add(new CountryCode("LIECHTENSTEIN","LI","LIE","438"));
      countryCodes.Add(new CountryCode("LITHUANIA","LT","LTU","440"));
      countryCodes.Add(new CountryCode("LUXEMBOURG","LU","LUX","442"));
      countryCodes.Add(new CountryCode("MACAU","MO","MAC","446"));
      countryCodes.Add(new CountryCode("MACEDONIA, THE FORMER YUGOSLAV REPUBLIC OF","MK","MKD","807"));
      countryCodes.Add(new CountryCode("MADAGASCAR","MG","MDG","450"));
      countryCodes.Add(new CountryCode("MALAWI","MW","MWI","454"));
      countryCodes.Add(new CountryCode("MALAYSIA","MY","MYS","458"));
      countryCodes.Add(new CountryCode("MALDIVES","MV","MDV","462"));
      countryCodes.Add(new CountryCode("MALI","ML","MLI","466"));
      countryCodes.Add(new CountryCode("MALTA","MT","MLT","470"));
      countryCodes.Add(new CountryCode("MARSHALL ISLANDS","MH","MHL","584"));
      countryCodes.Add(new CountryCode("MARTINIQUE","MQ","MTQ","474"));
      countryCodes.Add(new CountryCode("MAURITANIA","MR","MRT","478"));
      countryCodes.Add(new CountryCode("MAURITIUS","MU","MUS","480"));
      countryCodes.Add(new CountryCode("MAYOTTE","YT","MYT","175"));
      countryCodes.Add(new CountryCode("MEXICO","MX","MEX","484"));
      countryCodes.Add(new CountryCode("MICRONESIA, FEDERATED STATES OF","FM","FSM","583"));
      countryCodes.Add(new CountryCode("MOLDOVA, REPUBLIC OF","MD","MDA","498"));
      countryCodes.Add(new CountryCode("MONACO","MC","MCO","492"));
      countryCodes.Add(new CountryCode("MONGOLIA","MN","MNG","496"));
      countryCodes.Add(new CountryCode("MONTSERRAT","MS","MSR","500"));
      countryCodes.Add(new CountryCode("MOROCCO","MA","MAR","504"));
      countryCodes.Add(new CountryCode("MOZAMBIQUE","MZ","MOZ","508"));
      countryCodes.Add(new CountryCode("MYANMAR","MM","MMR","104"));
      countryCodes.Add(new CountryCode("NAMIBIA","NA","NAM","516"));
      countryCodes.Add(new CountryCode("NAURU","NR","NRU","520"));
      countryCodes.Add(new CountryCode("NEPAL","NP","NPL","524"));
      countryCodes.Add(new CountryCode("NETHERLANDS","NL","NLD","528"));
      countryCodes.Add(new CountryCode("NETHERLANDS ANTILLES","AN","ANT","530"));
      countryCodes.Add(new CountryCode("NEW CALEDONIA","NC","NCL","540"));
      countryCodes.Add(new CountryCode("NEW ZEALAND","NZ","NZL","554"));
      countryCodes.Add(new CountryCode("NICARAGUA","NI","NIC","558"));
      countryCodes.Add(new CountryCode("NIGER","NE","NER","562"));
      countryCodes.Add(new CountryCode("NIGERIA","NG","NGA","566"));
      countryCodes.Add(new CountryCode("NIUE","NU","NIU","570"));
      countryCodes.Add(new CountryCode("NORFOLK ISLAND","NF","NFK","574"));
      countryCodes.Add(new CountryCode("NORTHERN MARIANA ISLANDS","MP","MNP","580"));
      countryCodes.Add(new CountryCode("NORWAY","NO","NOR","578"));
      countryCodes.Add(new CountryCode("OMAN","OM","OMN","512"));
      countryCodes.Add(new CountryCode("PAKISTAN","PK","PAK","586"));
      countryCodes.Add(new CountryCode("PALAU","PW","PLW","585"));
      countryCodes.Add(new CountryCode("PANAMA","PA","PAN","591"));
      countryCodes.Add(new CountryCode("PAPUA NEW GUINEA","PG","PNG","598"));
      countryCodes.Add(new CountryCode("PARAGUAY","PY","PRY","600"));
      countryCodes.Add(new CountryCode("PERU","PE","PER","604"));
      countryCodes.Add(new CountryCode("PHILIPPINES","PH","PHL","608"));
      countryCodes.Add(new CountryCode("PITCAIRN","PN","PCN","612"));
      countryCodes.Add(new CountryCode("POLAND","PL","POL","616"));
      countryCodes.Add(new CountryCode("PORTUGAL","PT","PRT","620"));
      countryCodes.Add(new CountryCode("PUERTO RICO","PR","PRI","630"));
      countryCodes.Add(new CountryCode("QATAR","QA","QAT","634"));
      countryCodes.Add(new CountryCode("REUNION","RE","REU","638"));
      countryCodes.Add(new CountryCode("ROMANIA","RO","ROM","642"));
      countryCodes.Add(new CountryCode("RUSSIAN FEDERATION","RU","RUS","643"));
      countryCodes.Add(new CountryCode("RWANDA","RW","RWA","646"));
      countryCodes.Add(new CountryCode("SAINT KITTS AND NEVIS","KN","KNA","659"));
      countryCodes.Add(new CountryCode("SAINT LUCIA","LC","LCA","662"));
      countryCodes.Add(new CountryCode("SAINT VINCENT AND THE GRENADINES","VC","VCT","670"));
      countryCodes.Add(new CountryCode("SAMOA","WS","WSM","882"));
      countryCodes.Add(new CountryCode("SAN MARINO","SM","SMR","674"));
      countryCodes.Add(new CountryCode("SAO TOME AND PRINCIPE","ST","STP","678"));
      countryCodes.Add(new CountryCode("SAUDI ARABIA","SA","SAU","682"));
      countryCodes.Add(new CountryCode("SENEGAL","SN","SEN","686"));
      countryCodes.Add(new CountryCode("SEYCHELLES","SC","SYC","690"));
      countryCodes.Add(new CountryCode("SIERRA LEONE","SL","SLE","694"));
      countryCodes.Add(new CountryCode("SINGAPORE","SG","SGP","702"));
      countryCodes.Add(new CountryCode("SLOVAKIA (Slovak Republic)","SK","SVK","703"));
      countryCodes.Add(new CountryCode("SLOVENIA","SI","SVN","705"));
      countryCodes.Add(new CountryCode("SOLOMON ISLANDS","SB","SLB","090"));
      countryCodes.Add(new CountryCode("SOMALIA","SO","SOM","706"));
      countryCodes.Add(new CountryCode("SOUTH AFRICA","ZA","ZAF","710"));
      countryCodes.Add(new CountryCode("SOUTH GEORGIA AND THE SOUTH SANDWICH ISLANDS","GS","SGS","239"));
      countryCodes.Add(new CountryCode("SPAIN","ES","ESP","724"));
      countryCodes.Add(new CountryCode("SRI LANKA","LK","LKA","144"));
      countryCodes.Add(new CountryCode("ST. HELENA","SH","SHN","654"));
      countryCodes.Add(new CountryCode("ST. PIERRE AND MIQUELON","PM","SPM","666"));
      countryCodes.Add(new CountryCode("SUDAN","SD","SDN","736"));
      countryCodes.Add(new CountryCode("SURINAME","SR","SUR","740"));
      countryCodes.Add(new CountryCode("SVALBARD AND JAN MAYEN ISLANDS","SJ","SJM","744"));
      countryCodes.Add(new CountryCode("SWAZILAND","SZ","SWZ","748"));
      countryCodes.Add(new CountryCode("SWEDEN","SE","SWE","752"));
      countryCodes.Add(new CountryCode("SWITZERLAND","CH","CHE","756"));
      countryCodes.Add(new CountryCode("SYRIAN ARAB REPUBLIC","SY","SYR","760"));
      countryCodes.Add(new CountryCode("TAIWAN, PROVINCE OF CHINA","TW","TWN","158"));
      countryCodes.Add(new CountryCode("TAJIKISTAN","TJ","TJK","762"));
      countryCodes.Add(new CountryCode("TANZANIA, UNITED REPUBLIC OF","TZ","TZA","834"));
      countryCodes.Add(new CountryCode("THAILAND","TH","THA","764"));
      countryCodes.Add(new CountryCode("TOGO","TG","TGO","768"));
      countryCodes.Add(new CountryCode("TOKELAU","TK","TKL","772"));
      countryCodes.Add(new CountryCode("TONGA","TO","TON","776"));
      countryCodes.Add(new CountryCode("TRINIDAD AND TOBAGO","TT","TTO","780"));
      countryCodes.Add(new CountryCode("TUNISIA","TN","TUN","788"));
      countryCodes.Add(new CountryCode("TURKEY","TR","TUR","792"));
      countryCodes.Add(new CountryCode("TURKMENISTAN","TM","TKM","795"));
      countryCodes.Add(new CountryCode("TURKS AND CAICOS ISLANDS","TC","TCA","796"));
      countryCodes.Add(new CountryCode("TUVALU","TV","TUV","798"));
      countryCodes.Add(new CountryCode("UGANDA","UG","UGA","800"));
      countryCodes.Add(new CountryCode("UKRAINE","UA","UKR","804"));
      countryCodes.Add(new CountryCode("UNITED ARAB EMIRATES","AE","ARE","784"));
      countryCodes.Add(new CountryCode("UNITED KINGDOM","GB","GBR","826"));
      countryCodes.Add(new CountryCode("UNITED STATES","US","USA","840"));
      countryCodes.Add(new CountryCode("UNITED STATES MINOR OUTLYING ISLANDS","UM","UMI","581"));
      countryCodes.Add(new CountryCode("URUGUAY","UY","URY","858"));
      countryCodes.Add(new CountryCode("UZBEKISTAN","UZ","UZB","860"));
      countryCodes.Add(new CountryCode("VANUATU","VU","VUT","548"));
      countryCodes.Add(new CountryCode("VENEZUELA","VE","VEN","862"));
      countryCodes.Add(new CountryCode("VIET NAM","VN","VNM","704"));
      countryCodes.Add(new CountryCode("VIRGIN ISLANDS (BRITISH)","VG","VGB","092"));
      countryCodes.Add(new CountryCode("VIRGIN ISLANDS (U.S.)","VI","VIR","850"));
      countryCodes.Add(new CountryCode("WALLIS AND FUTUNA ISLANDS","WF","WLF","876"));
      countryCodes.Add(new CountryCode("WESTERN SAHARA","EH","ESH","732"));
      countryCodes.Add(new CountryCode("YEMEN","YE","YEM","887"));
      countryCodes.Add(new CountryCode("YUGOSLAVIA","YU","YUG","891"));
      countryCodes.Add(new CountryCode("ZAMBIA","ZM","ZMB","894"));
      countryCodes.Add(new CountryCode("ZIMBABWE","ZW","ZWE","716"));
      
      // These Hashtables use string equality, which is ordinal and case-sensitive, so "US" is
      // found while "us" or "Us" is not.
      fullMap = new Hashtable();
      digraphMap = new Hashtable();
      trigraphMap = new Hashtable();
      numberMap = new Hashtable();
      // Fills all four indexes in a single pass. Hashtable.Add throws ArgumentException for a key
      // already present, so a duplicate full name, code or number among the rows stops the build
      // at that row.
      foreach (CountryCode cc in countryCodes) {
        fullMap.Add(cc.FullName, cc);
        digraphMap.Add(cc.Digraph, cc);
        trigraphMap.Add(cc.Trigraph, cc);
        numberMap.Add(cc.Number, cc);
      }
    }

    /// <summary>
    /// Finds the entry for a string in any of the four forms, choosing the index by the string's
    /// length and, for three characters, by whether the digit filter accepts it; returns null for
    /// null input or when no row matches.
    /// </summary>
    public static CountryCode LookupCountryCodeInfo(string s) 
    {
      // Returning before _init means a null argument never triggers the build and never reaches a
      // Hashtable indexer, which would throw ArgumentNullException for a null key.
      if (s == null) return null;
      _init();
      CountryCode cc = null;
      // Any two-character input is treated as a two-letter code, e.g. "FR" gives the FRANCE row.
      // Two-character full names cannot be looked up this way, and the table holds none.
      if (s.Length == 2) {
        cc = (CountryCode)digraphMap[s];
      }
      else if (s.Length == 3) {
        // Three-character inputs are split between the two indexes. When StringUtils.MatchesFilter
        // accepts s against the digit characters, as for "250", the numeric index is used and
        // gives FRANCE; otherwise the three-letter index is used, where "FRA" gives the same row.
        if (StringUtils.MatchesFilter("1234567890", s))
          cc = (CountryCode)numberMap[s];
        else
          cc = (CountryCode)trigraphMap[s];
      }
      else {
        // Every other length goes to the full-name index, including single characters and
        // four-letter names such as "CHAD". A number written without its leading zeros, like "4"
        // for the "004" row, therefore misses and yields null.
        cc = (CountryCode)fullMap[s];
      }
      // A Hashtable indexer returns null for a missing key, and the cast keeps it null, so any
      // unmatched input ends here with null.
      if (cc == null) return null;
      return cc;
    }
    
    /// <summary>
    /// Returns the full name for any of the four forms, e.g. "DE", "DEU" and "276" all give
    /// "GERMANY"; null when nothing matches.
    /// </summary>
    public static string LookupFullName(string s) {
      CountryCode cc = LookupCountryCodeInfo(s);
      if (cc == null) return null;
      return cc.FullName;
    }

    /// <summary>
    /// Returns the two-letter code for any of the four forms, e.g. "GBR" or "UNITED KINGDOM" gives
    /// "GB"; null when nothing matches.
    /// </summary>
    public static string LookupDigraph(string s) {
      CountryCode cc = LookupCountryCodeInfo(s);
      if (cc == null) return null;
      return cc.Digraph;
    }

    /// <summary>
    /// Returns the three-letter code for any of the four forms, e.g. "US" gives "USA"; null when
    /// nothing matches.
    /// </summary>
    public static string LookupTrigraph(string s) {
      CountryCode cc = LookupCountryCodeInfo(s);
      if (cc == null) return null;
      return cc.Trigraph;
    }

    /// <summary>
    /// Returns the numeric code as stored, keeping leading zeros, e.g. "AF" gives "004" and "JAPAN"
    /// gives "392"; null when nothing matches.
    /// </summary>
    public static string LookupNumber(string s) {
      CountryCode cc = LookupCountryCodeInfo(s);
      if (cc == null) return null;
      return cc.Number;
    }
  }
}
