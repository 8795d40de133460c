namespace QuameFen.Shared.Core.App
{
    public class Constants
    {
        //////////////////////////////////////////////////////////////////////
        // compile-time constants...
        ///////////////////////////////////////////////////////////////////////
        public const string RANGER_HOST_PRODUCTION = "https://www.lotservice.example/";
        
		public const string RANGER_HOST_TEST = "https://test.lotservice.example/";

		#if PRODUCTION
			public const string RANGER_HOST = RANGER_HOST_PRODUCTION;
		#else
			public const string RANGER_HOST = RANGER_HOST_TEST;
		#endif

    }
}
