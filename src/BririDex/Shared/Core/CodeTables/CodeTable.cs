/*
 * A list of display/code pairs that finds an element by either side with a linear first-match
 * search; the Get helpers wrap those searches and return only the other side of the pair, or the
 * type's default when nothing matches, logging each result along the way.
 */
using System;
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using System.Linq;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.CodeTables
{
	public class CodeTable<D, C> : List<CodeTableElement<D, C>>
	{
		public CodeTable()
		{
			Logger.Trace("[CodeTable:CodeTable]");
		}

		/// <summary>
		/// Matches the code.
		/// </summary>
		/// <returns>The code.</returns>
		/// <param name="oCode">O code.</param>
		public CodeTableElement<D, C> Match(C oCode)
		{
			return this.MatchCode (oCode);
		}

		/// <summary>
		/// Matches the code.
		/// </summary>
		/// <returns>The code.</returns>
		/// <param name="oCode">O code.</param>
		public CodeTableElement<D, C> MatchCode(C oCode)
		{
			// Compares with the element's Code.Equals, so when codes repeat the element added
			// earliest wins, and an empty table gives null.
			var oResult = this.FirstOrDefault (element => element.Code.Equals(oCode));
			Logger.Trace("[CodeTable:MatchCode] oResult=" + StringUtilities.ForceString(oResult, "NULL!!"));
			return oResult;
		}

		public D MatchCodeGetDisplay(C oCode)
		{
			// Starts at default(D), so a missing code yields null for reference types or 0 for an
			// int display, which a caller cannot tell apart from a real 0.
			D oResult = default(D);
			var oElement = this.MatchCode (oCode);
			if (oElement != null) {
				oResult = oElement.Display;
			}
            Logger.Trace("[CodeTable:MatchCodeGetDisplay] oResult=" + StringUtilities.ForceString(oResult));
            return oResult;
		}

		/// <summary>
		/// Matches the display.
		/// </summary>
		/// <returns>The display.</returns>
		/// <param name="oDisplay">O display.</param>
		public CodeTableElement<D, C> MatchDisplay(D oDisplay)
		{
			// Same first-match rule as MatchCode, but comparing each element's Display.
			var oResult = this.FirstOrDefault (element => element.Display.Equals(oDisplay));
			Logger.Trace("[CodeTable:MatchDisplay] oResult=" + StringUtilities.ForceString(oResult));
			return oResult;
		}

		public C MatchDisplayGetCode(D oDisplay)
		{
			// A display with no match gives default(C), e.g. null for string codes.
			C oResult = default(C);
			var oElement = this.MatchDisplay (oDisplay);
			if (oElement != null) {
				oResult = oElement.Code;
			}

			Logger.Trace("[CodeTable:MatchDisplayGetCode] oResult=" + StringUtilities.ForceString(oResult));
			return oResult;
		}

	}
}
