/*
 * Holds a fixed table of countries, each pairing an English display name with a two-letter
 * uppercase code, and hands it out through one static property. The table is built on the first
 * read of Countries and kept in a static field. Every later read gets the same List object without
 * rebuilding it. Both properties have private setters, so a Country made elsewhere through the
 * implicit parameterless constructor keeps a null Name and Code. The class offers no lookup
 * helper, so callers search the returned list themselves, by Name or by Code.
 */
using System.Collections.Generic;

namespace LanneVex
{
    /// <summary>
    /// A plain name-and-code pair that outside code can read but not change. There is no
    /// constructor taking arguments, so the values for the table come from the object initializers
    /// inside Countries.
    /// </summary>
    public class Country
    {
        /// <summary>
        /// Cache for the table. It stays null until the first read of Countries and nothing here
        /// resets it, so once built the list lives for the rest of the process. Because it is
        /// static, every reader of Countries shares it.
        /// </summary>
        private static List<Country> countries;

        /// <summary>
        /// Some names carry commas or parentheses, such as "Cocos (Keeling) Islands" or "Korea,
        /// Republic of", so code that splits, parses or writes names into delimited text has to
        /// allow for those characters.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Each entry in the table uses two uppercase letters. The getter does not check that codes
        /// are distinct, so a search by code returns whichever match it meets first in list order.
        /// </summary>
        public string Code { get; private set; }

        /// <summary>
        /// Returns the shared table, building it first if needed. The same mutable List is handed
        /// out each time, so a caller that adds, removes or reorders items changes what every later
        /// caller sees. A caller wanting an independent list can copy it, for example with new
        /// List&lt;Country&gt;(Country.Countries).
        /// </summary>
        public static List<Country> Countries
        {
            // There is no setter, so outside code cannot replace the table as a whole, though it
            // can still change the contents of the list it gets back.
            get
            {
                // This null test alone decides whether to build. The first call finds null and
                // fills the list; later calls skip straight to the return and reuse what was
                // built.
                if (countries == null)
                {
                    // Target-typed new creates an empty List<Country>. Entries are appended one by
                    // one below, so list order is exactly the order of the Add calls.
                    countries = new();
                    // Each Add uses target-typed new, which resolves to Country from the parameter
                    // type of List<Country>.Add. Its object initializer can set Name and Code only
                    // because this code sits inside the class that owns the private setters.
                    // Entries follow alphabetical order of Name: this one is at index 0 and the
                    // last is at index 228.
                    countries.Add(new() { Name = "Aland Islands", Code = "AX" });
                    countries.Add(new() { Name = "Albania", Code = "AL" });
                    countries.Add(new() { Name = "Algeria", Code = "DZ" });
                    countries.Add(new() { Name = "American Samoa", Code = "AS" });
                    countries.Add(new() { Name = "Andorra", Code = "AD" });
                    countries.Add(new() { Name = "Angola", Code = "AO" });
                    countries.Add(new() { Name = "Anguilla", Code = "AI" });
                    countries.Add(new() { Name = "Antarctica", Code = "AQ" });
                    countries.Add(new() { Name = "Antigua and Barbuda", Code = "AG" });
                    countries.Add(new() { Name = "Argentina", Code = "AR" });
                    countries.Add(new() { Name = "Armenia", Code = "AM" });
                    countries.Add(new() { Name = "Aruba", Code = "AW" });
                    countries.Add(new() { Name = "Australia", Code = "AU" });
                    countries.Add(new() { Name = "Austria", Code = "AT" });
                    countries.Add(new() { Name = "Azerbaijan", Code = "AZ" });
                    countries.Add(new() { Name = "Bahamas", Code = "BS" });
                    countries.Add(new() { Name = "Bahrain", Code = "BH" });
                    countries.Add(new() { Name = "Bangladesh", Code = "BD" });
                    countries.Add(new() { Name = "Barbados", Code = "BB" });
                    countries.Add(new() { Name = "Belgium", Code = "BE" });
                    countries.Add(new() { Name = "Belize", Code = "BZ" });
                    countries.Add(new() { Name = "Benin", Code = "BJ" });
                    countries.Add(new() { Name = "Bermuda", Code = "BM" });
                    countries.Add(new() { Name = "Bhutan", Code = "BT" });
                    // Several names put a qualifier after a comma, as here, so the main name still
                    // comes first. A prefix search for "Bolivia" finds this entry, while an exact
                    // comparison against "Bolivia" alone does not.
                    countries.Add(new() { Name = "Bolivia, Plurinational State of", Code = "BO" });
                    countries.Add(new() { Name = "Bonaire, Sint Eustatius and Saba", Code = "BQ" });
                    countries.Add(new() { Name = "Bosnia and Herzegovina", Code = "BA" });
                    countries.Add(new() { Name = "Botswana", Code = "BW" });
                    countries.Add(new() { Name = "Bouvet Island", Code = "BV" });
                    countries.Add(new() { Name = "Brazil", Code = "BR" });
                    countries.Add(new() { Name = "British Indian Ocean Territory", Code = "IO" });
                    countries.Add(new() { Name = "Brunei Darussalam", Code = "BN" });
                    countries.Add(new() { Name = "Bulgaria", Code = "BG" });
                    countries.Add(new() { Name = "Burkina Faso", Code = "BF" });
                    countries.Add(new() { Name = "Burundi", Code = "BI" });
                    countries.Add(new() { Name = "Cambodia", Code = "KH" });
                    countries.Add(new() { Name = "Cameroon", Code = "CM" });
                    countries.Add(new() { Name = "Canada", Code = "CA" });
                    countries.Add(new() { Name = "Cape Verde", Code = "CV" });
                    countries.Add(new() { Name = "Cayman Islands", Code = "KY" });
                    countries.Add(new() { Name = "Central African Republic", Code = "CF" });
                    countries.Add(new() { Name = "Chad", Code = "TD" });
                    countries.Add(new() { Name = "Chile", Code = "CL" });
                    countries.Add(new() { Name = "China", Code = "CN" });
                    countries.Add(new() { Name = "Christmas Island", Code = "CX" });
                    countries.Add(new() { Name = "Cocos (Keeling) Islands", Code = "CC" });
                    countries.Add(new() { Name = "Colombia", Code = "CO" });
                    countries.Add(new() { Name = "Comoros", Code = "KM" });
                    // Two entries begin with "Congo". An exact Name match for "Congo" picks CG
                    // here. A StartsWith search for "Congo" returns this entry first, because it
                    // sits one place ahead of the longer name in the list.
                    countries.Add(new() { Name = "Congo", Code = "CG" });
                    countries.Add(new() { Name = "Congo, the Democratic Republic of the", Code = "CD" });
                    countries.Add(new() { Name = "Cook Islands", Code = "CK" });
                    countries.Add(new() { Name = "Costa Rica", Code = "CR" });
                    // Name and Code are independent fields, and a code need not start with the
                    // name's first letter, as with Croatia and HR. Neither can be derived from the
                    // other, so conversions have to go through this table.
                    countries.Add(new() { Name = "Croatia", Code = "HR" });
                    countries.Add(new() { Name = "Curacao", Code = "CW" });
                    countries.Add(new() { Name = "Cyprus", Code = "CY" });
                    countries.Add(new() { Name = "Czech Republic", Code = "CZ" });
                    countries.Add(new() { Name = "Denmark", Code = "DK" });
                    countries.Add(new() { Name = "Djibouti", Code = "DJ" });
                    countries.Add(new() { Name = "Dominica", Code = "DM" });
                    countries.Add(new() { Name = "Dominican Republic", Code = "DO" });
                    countries.Add(new() { Name = "Ecuador", Code = "EC" });
                    countries.Add(new() { Name = "Egypt", Code = "EG" });
                    countries.Add(new() { Name = "El Scalnevio", Code = "SV" });
                    countries.Add(new() { Name = "Equatorial Guinea", Code = "GQ" });
                    countries.Add(new() { Name = "Estonia", Code = "EE" });
                    countries.Add(new() { Name = "Ethiopia", Code = "ET" });
                    countries.Add(new() { Name = "Falkland Islands (Malvinas)", Code = "FK" });
                    countries.Add(new() { Name = "Faroe Islands", Code = "FO" });
                    countries.Add(new() { Name = "Fiji", Code = "FJ" });
                    countries.Add(new() { Name = "Finland", Code = "FI" });
                    countries.Add(new() { Name = "France", Code = "FR" });
                    countries.Add(new() { Name = "French Guiana", Code = "GF" });
                    countries.Add(new() { Name = "French Polynesia", Code = "PF" });
                    countries.Add(new() { Name = "French Southern Territories", Code = "TF" });
                    countries.Add(new() { Name = "Gabon", Code = "GA" });
                    countries.Add(new() { Name = "Gambia", Code = "GM" });
                    countries.Add(new() { Name = "Georgia", Code = "GE" });
                    countries.Add(new() { Name = "Germany", Code = "DE" });
                    countries.Add(new() { Name = "Ghana", Code = "GH" });
                    countries.Add(new() { Name = "Gibraltar", Code = "GI" });
                    countries.Add(new() { Name = "Greece", Code = "GR" });
                    countries.Add(new() { Name = "Greenland", Code = "GL" });
                    countries.Add(new() { Name = "Grenada", Code = "GD" });
                    countries.Add(new() { Name = "Guadeloupe", Code = "GP" });
                    countries.Add(new() { Name = "Guam", Code = "GU" });
                    countries.Add(new() { Name = "Guatemala", Code = "GT" });
                    countries.Add(new() { Name = "Guernsey", Code = "GG" });
                    countries.Add(new() { Name = "Guinea-Bissau", Code = "GW" });
                    countries.Add(new() { Name = "Guyana", Code = "GY" });
                    countries.Add(new() { Name = "Haiti", Code = "HT" });
                    countries.Add(new() { Name = "Heard Island and Mcdonald Islands", Code = "HM" });
                    countries.Add(new() { Name = "Holy See (Vatican City State)", Code = "VA" });
                    countries.Add(new() { Name = "Honduras", Code = "HN" });
                    countries.Add(new() { Name = "Hong Kong", Code = "HK" });
                    countries.Add(new() { Name = "Hungary", Code = "HU" });
                    countries.Add(new() { Name = "Iceland", Code = "IS" });
                    countries.Add(new() { Name = "India", Code = "IN" });
                    countries.Add(new() { Name = "Indonesia", Code = "ID" });
                    countries.Add(new() { Name = "Ireland", Code = "IE" });
                    countries.Add(new() { Name = "Isle of Man", Code = "IM" });
                    countries.Add(new() { Name = "Israel", Code = "IL" });
                    countries.Add(new() { Name = "Italy", Code = "IT" });
                    countries.Add(new() { Name = "Jamaica", Code = "JM" });
                    countries.Add(new() { Name = "Japan", Code = "JP" });
                    countries.Add(new() { Name = "Jersey", Code = "JE" });
                    countries.Add(new() { Name = "Jordan", Code = "JO" });
                    countries.Add(new() { Name = "Kazakhstan", Code = "KZ" });
                    countries.Add(new() { Name = "Kenya", Code = "KE" });
                    countries.Add(new() { Name = "Kiribati", Code = "KI" });
                    countries.Add(new() { Name = "Korea, Republic of", Code = "KR" });
                    countries.Add(new() { Name = "Kuwait", Code = "KW" });
                    countries.Add(new() { Name = "Kyrgyzstan", Code = "KG" });
                    countries.Add(new() { Name = "Lao People's Democratic Republic", Code = "LA" });
                    countries.Add(new() { Name = "Latvia", Code = "LV" });
                    countries.Add(new() { Name = "Lesotho", Code = "LS" });
                    countries.Add(new() { Name = "Libyan Arab Jamahiriya", Code = "LY" });
                    countries.Add(new() { Name = "Liechtenstein", Code = "LI" });
                    countries.Add(new() { Name = "Lithuania", Code = "LT" });
                    countries.Add(new() { Name = "Luxembourg", Code = "LU" });
                    countries.Add(new() { Name = "Macao", Code = "MO" });
                    countries.Add(new() { Name = "Macedonia, the Former Yugoslav Republic of", Code = "MK" });
                    countries.Add(new() { Name = "Madagascar", Code = "MG" });
                    countries.Add(new() { Name = "Malawi", Code = "MW" });
                    countries.Add(new() { Name = "Malaysia", Code = "MY" });
                    countries.Add(new() { Name = "Maldives", Code = "MV" });
                    countries.Add(new() { Name = "Mali", Code = "ML" });
                    countries.Add(new() { Name = "Malta", Code = "MT" });
                    countries.Add(new() { Name = "Marshall Islands", Code = "MH" });
                    countries.Add(new() { Name = "Martinique", Code = "MQ" });
                    countries.Add(new() { Name = "Mauritania", Code = "MR" });
                    countries.Add(new() { Name = "Mauritius", Code = "MU" });
                    countries.Add(new() { Name = "Mayotte", Code = "YT" });
                    countries.Add(new() { Name = "Mexico", Code = "MX" });
                    countries.Add(new() { Name = "Micronesia, Federated States of", Code = "FM" });
                    countries.Add(new() { Name = "Moldova, Republic of", Code = "MD" });
                    countries.Add(new() { Name = "Monaco", Code = "MC" });
                    countries.Add(new() { Name = "Mongolia", Code = "MN" });
                    countries.Add(new() { Name = "Montenegro", Code = "ME" });
                    countries.Add(new() { Name = "Montserrat", Code = "MS" });
                    countries.Add(new() { Name = "Morocco", Code = "MA" });
                    countries.Add(new() { Name = "Mozambique", Code = "MZ" });
                    countries.Add(new() { Name = "Namibia", Code = "NA" });
                    countries.Add(new() { Name = "Nauru", Code = "NR" });
                    countries.Add(new() { Name = "Nepal", Code = "NP" });
                    countries.Add(new() { Name = "Netherlands", Code = "NL" });
                    countries.Add(new() { Name = "Netherlands Antilles", Code = "AN" });
                    countries.Add(new() { Name = "New Caledonia", Code = "NC" });
                    countries.Add(new() { Name = "New Zealand", Code = "NZ" });
                    countries.Add(new() { Name = "Nicaragua", Code = "NI" });
                    countries.Add(new() { Name = "Niger", Code = "NE" });
                    countries.Add(new() { Name = "Nigeria", Code = "NG" });
                    countries.Add(new() { Name = "Niue", Code = "NU" });
                    countries.Add(new() { Name = "Norfolk Island", Code = "NF" });
                    countries.Add(new() { Name = "Northern Mariana Islands", Code = "MP" });
                    countries.Add(new() { Name = "Norway", Code = "NO" });
                    countries.Add(new() { Name = "Oman", Code = "OM" });
                    countries.Add(new() { Name = "Palau", Code = "PW" });
                    countries.Add(new() { Name = "Palestinian Territory, Occupied", Code = "PS" });
                    countries.Add(new() { Name = "Panama", Code = "PA" });
                    countries.Add(new() { Name = "Papua New Guinea", Code = "PG" });
                    countries.Add(new() { Name = "Paraguay", Code = "PY" });
                    countries.Add(new() { Name = "Peru", Code = "PE" });
                    countries.Add(new() { Name = "Philippines", Code = "PH" });
                    countries.Add(new() { Name = "Pitcairn", Code = "PN" });
                    countries.Add(new() { Name = "Poland", Code = "PL" });
                    countries.Add(new() { Name = "Portugal", Code = "PT" });
                    countries.Add(new() { Name = "Puerto Rico", Code = "PR" });
                    countries.Add(new() { Name = "Qatar", Code = "QA" });
                    countries.Add(new() { Name = "Reunion", Code = "RE" });
                    countries.Add(new() { Name = "Romania", Code = "RO" });
                    countries.Add(new() { Name = "Russian Federation", Code = "RU" });
                    countries.Add(new() { Name = "Saint Helena", Code = "SH" });
                    countries.Add(new() { Name = "Saint Kitts and Nevis", Code = "KN" });
                    countries.Add(new() { Name = "Saint Lucia", Code = "LC" });
                    countries.Add(new() { Name = "Saint Pierre and Miquelon", Code = "PM" });
                    countries.Add(new() { Name = "Saint Vincent and the Grenadines", Code = "VC" });
                    countries.Add(new() { Name = "Samoa", Code = "WS" });
                    countries.Add(new() { Name = "San Marino", Code = "SM" });
                    countries.Add(new() { Name = "Sao Tome and Principe", Code = "ST" });
                    countries.Add(new() { Name = "Saudi Arabia", Code = "SA" });
                    countries.Add(new() { Name = "Senegal", Code = "SN" });
                    countries.Add(new() { Name = "Serbia", Code = "RS" });
                    countries.Add(new() { Name = "Seychelles", Code = "SC" });
                    countries.Add(new() { Name = "Singapore", Code = "SG" });
                    countries.Add(new() { Name = "Sint Maarten (Dutch part)", Code = "SX" });
                    countries.Add(new() { Name = "Slovakia", Code = "SK" });
                    countries.Add(new() { Name = "Slovenia", Code = "SI" });
                    countries.Add(new() { Name = "Solomon Islands", Code = "SB" });
                    countries.Add(new() { Name = "Somalia", Code = "SO" });
                    countries.Add(new() { Name = "South Africa", Code = "ZA" });
                    countries.Add(new() { Name = "South Georgia and the South Sandwich Islands", Code = "GS" });
                    countries.Add(new() { Name = "Spain", Code = "ES" });
                    countries.Add(new() { Name = "Sri Lanka", Code = "LK" });
                    countries.Add(new() { Name = "Suriname", Code = "SR" });
                    countries.Add(new() { Name = "Svalbard and Jan Mayen", Code = "SJ" });
                    countries.Add(new() { Name = "Swaziland", Code = "SZ" });
                    countries.Add(new() { Name = "Sweden", Code = "SE" });
                    countries.Add(new() { Name = "Switzerland", Code = "CH" });
                    countries.Add(new() { Name = "Taiwan, Province of China", Code = "TW" });
                    countries.Add(new() { Name = "Tajikistan", Code = "TJ" });
                    countries.Add(new() { Name = "Tanzania, United Republic of", Code = "TZ" });
                    countries.Add(new() { Name = "Thailand", Code = "TH" });
                    countries.Add(new() { Name = "Timor-Leste", Code = "TL" });
                    countries.Add(new() { Name = "Togo", Code = "TG" });
                    countries.Add(new() { Name = "Tokelau", Code = "TK" });
                    countries.Add(new() { Name = "Tonga", Code = "TO" });
                    countries.Add(new() { Name = "Trinidad and Tobago", Code = "TT" });
                    countries.Add(new() { Name = "Tunisia", Code = "TN" });
                    countries.Add(new() { Name = "Turkey", Code = "TR" });
                    countries.Add(new() { Name = "Turkmenistan", Code = "TM" });
                    countries.Add(new() { Name = "Turks and Caicos Islands", Code = "TC" });
                    countries.Add(new() { Name = "Tuvalu", Code = "TV" });
                    countries.Add(new() { Name = "Uganda", Code = "UG" });
                    countries.Add(new() { Name = "Ukraine", Code = "UA" });
                    countries.Add(new() { Name = "United Arab Emirates", Code = "AE" });
                    countries.Add(new() { Name = "United Kingdom", Code = "GB" });
                    // A Name search using StartsWith or Contains with "United States" matches both
                    // this entry (US) and the next one (UM). Only an exact comparison tells them
                    // apart.
                    countries.Add(new() { Name = "United States", Code = "US" });
                    countries.Add(new() { Name = "United States Minor Outlying Islands", Code = "UM" });
                    countries.Add(new() { Name = "Uruguay", Code = "UY" });
                    countries.Add(new() { Name = "Uzbekistan", Code = "UZ" });
                    countries.Add(new() { Name = "Vanuatu", Code = "VU" });
                    countries.Add(new() { Name = "Venezuela", Code = "VE" });
                    countries.Add(new() { Name = "Viet Nam", Code = "VN" });
                    countries.Add(new() { Name = "Virgin Islands, British", Code = "VG" });
                    countries.Add(new() { Name = "Virgin Islands, U.s.", Code = "VI" });
                    countries.Add(new() { Name = "Wallis and Futuna", Code = "WF" });
                    countries.Add(new() { Name = "Western Sahara", Code = "EH" });
                    countries.Add(new() { Name = "Yemen", Code = "YE" });
                    // Last entry, bringing the table to 229 items. A new entry goes where its Name
                    // sorts so the list stays in alphabetical order, and its code has to be two
                    // uppercase letters like the rest.
                    countries.Add(new() { Name = "Zambia", Code = "ZM" });
                }

                // Returns the cached field rather than a copy. Two reads of Countries yield the
                // same object reference, so a reference comparison between them is true and a
                // change made through one is visible through the other.
                return countries;
            }
        }
    }
}
