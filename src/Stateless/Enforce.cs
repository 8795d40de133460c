/*
 * Guard helper: throws ArgumentNullException, named by the description, for a null argument, and
 * otherwise returns the argument so it can be assigned inline.
 */
using System;

namespace Stateless
{
	internal static class Enforce
	{
		//-----------------------------------------------------------------------
		// ArgumentNotNull
		//-----------------------------------------------------------------------
		public static T ArgumentNotNull<T>(T argument, string description) where T : class
		{
			if (argument == null)
			{
				throw new ArgumentNullException(description);
			}

			return argument;
		}
	}
}
