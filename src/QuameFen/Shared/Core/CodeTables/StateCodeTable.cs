/*
 * Holds the list of US states and Canadian provinces for picking a jurisdiction, pairing each
 * display name with its two-letter code. The constructor can put a placeholder first. It then adds
 * sixty fixed entries in alphabetical order of display name. Each code appears only once, so a
 * code maps back to a single name.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// This is a bi-directional code table (i.e. it can provide a UI element value given a database value and vice versa)
    /// If you tap this code table, it will return a UserInterface element and if you supply the corresponding UserInterface element
    /// it will return the corresponding value.
    /// </summary>
    public class StateCodeTable : CodeTable<string, string>
    {

        /////////////////////////////////////////////////////////////////
        #region CONSTRUCTORS
        public StateCodeTable(bool bIncludeEmptyFirstItem = false)
            : base()
        {
            // With the flag set, the table has 61 entries instead of 60, and the placeholder is
            // first.
            if (bIncludeEmptyFirstItem)
            {
                // The placeholder stores an empty code, so a form left on it saves an empty state.
                // The padded angle-bracket text marks it as a prompt rather than a state, and it
                // alone gets a third argument, -1.
                this.Add(new CodeTableElement<string, string>(" <State> ", "", -1));
            }

            // The remaining entries use the two-argument constructor, so they all share whatever
            // third value CodeTableElement assigns by default, and they are added in the order
            // written.
            this.Add(new CodeTableElement<string, string>("Alabama", "AL"));
            this.Add(new CodeTableElement<string, string>("Alaska", "AK"));
            // Provinces are mixed into the state list by name rather than grouped by country, so
            // Alberta falls between Alaska and Arizona.
            this.Add(new CodeTableElement<string, string>("Alberta", "AB"));
            this.Add(new CodeTableElement<string, string>("Arizona", "AZ"));
            this.Add(new CodeTableElement<string, string>("Arkansas", "AR"));
            // Codes are postal abbreviations and are not always the first letters of the name:
            // British Columbia is BC, and Alaska is AK.
            this.Add(new CodeTableElement<string, string>("British Columbia", "BC"));
            this.Add(new CodeTableElement<string, string>("California", "CA"));
            this.Add(new CodeTableElement<string, string>("Colorado", "CO"));
            this.Add(new CodeTableElement<string, string>("Connecticut", "CT"));
            this.Add(new CodeTableElement<string, string>("Delaware", "DE"));
            this.Add(new CodeTableElement<string, string>("Florida", "FL"));
            this.Add(new CodeTableElement<string, string>("Georgia", "GA"));
            this.Add(new CodeTableElement<string, string>("Hawaii", "HI"));
            this.Add(new CodeTableElement<string, string>("Idaho", "ID"));
            this.Add(new CodeTableElement<string, string>("Illinois", "IL"));
            this.Add(new CodeTableElement<string, string>("Indiana", "IN"));
            this.Add(new CodeTableElement<string, string>("Iowa", "IA"));
            this.Add(new CodeTableElement<string, string>("Kansas", "KS"));
            this.Add(new CodeTableElement<string, string>("Kentucky", "KY"));
            this.Add(new CodeTableElement<string, string>("Louisiana", "LA"));
            this.Add(new CodeTableElement<string, string>("Maine", "ME"));
            this.Add(new CodeTableElement<string, string>("Manitoba", "MB"));
            this.Add(new CodeTableElement<string, string>("Maryland", "MD"));
            this.Add(new CodeTableElement<string, string>("Massachusetts", "MA"));
            this.Add(new CodeTableElement<string, string>("Michigan", "MI"));
            this.Add(new CodeTableElement<string, string>("Minnesota", "MN"));
            this.Add(new CodeTableElement<string, string>("Mississippi", "MS"));
            this.Add(new CodeTableElement<string, string>("Missouri", "MO"));
            this.Add(new CodeTableElement<string, string>("Montana", "MT"));
            this.Add(new CodeTableElement<string, string>("Nebraska", "NE"));
            this.Add(new CodeTableElement<string, string>("Nevada", "NV"));
            // Keep new entries alphabetical by display name; New Brunswick sits before New
            // Hampshire because B precedes H.
            this.Add(new CodeTableElement<string, string>("New Brunswick", "NB"));
            this.Add(new CodeTableElement<string, string>("New Hampshire", "NH"));
            this.Add(new CodeTableElement<string, string>("New Jersey", "NJ"));
            this.Add(new CodeTableElement<string, string>("New Mexico", "NM"));
            this.Add(new CodeTableElement<string, string>("New York", "NY"));
            // Newfoundland and Labrador follows New York because, character by character, the
            // space after New sorts before the letter f.
            this.Add(new CodeTableElement<string, string>("Newfoundland and Labrador", "NL"));
            this.Add(new CodeTableElement<string, string>("North Carolina", "NC"));
            this.Add(new CodeTableElement<string, string>("North Dakota", "ND"));
            this.Add(new CodeTableElement<string, string>("Nova Scotia", "NS"));
            this.Add(new CodeTableElement<string, string>("Ohio", "OH"));
            this.Add(new CodeTableElement<string, string>("Oklahoma", "OK"));
            this.Add(new CodeTableElement<string, string>("Ontario", "ON"));
            this.Add(new CodeTableElement<string, string>("Oregon", "OR"));
            this.Add(new CodeTableElement<string, string>("Pennsylvania", "PA"));
            // Prince Edward Island uses PE, keeping every code at two characters.
            this.Add(new CodeTableElement<string, string>("Prince Edward Island", "PE"));
            this.Add(new CodeTableElement<string, string>("Quebec", "QC"));
            this.Add(new CodeTableElement<string, string>("Rhode Island", "RI"));
            this.Add(new CodeTableElement<string, string>("Saskatchewan", "SK"));
            this.Add(new CodeTableElement<string, string>("South Carolina", "SC"));
            this.Add(new CodeTableElement<string, string>("South Dakota", "SD"));
            this.Add(new CodeTableElement<string, string>("Tennessee", "TN"));
            this.Add(new CodeTableElement<string, string>("Texas", "TX"));
            this.Add(new CodeTableElement<string, string>("Utah", "UT"));
            this.Add(new CodeTableElement<string, string>("Vermont", "VT"));
            this.Add(new CodeTableElement<string, string>("Virginia", "VA"));
            this.Add(new CodeTableElement<string, string>("Washington", "WA"));
            this.Add(new CodeTableElement<string, string>("West Virginia", "WV"));
            this.Add(new CodeTableElement<string, string>("Wisconsin", "WI"));
            // Wyoming closes the list; the table holds 50 states and 10 provinces.
            this.Add(new CodeTableElement<string, string>("Wyoming", "WY"));
        }
        #endregion
        /////////////////////////////////////////////////////////////////
    }
}
