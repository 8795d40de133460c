namespace TinyIoC
{
    /// <summary>
    /// Registration options for when an implementation already exists
    /// </summary>
    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// Register the new implementation as a singleton (i.e. singular instance shared across resolutions)
        /// </summary>
        RegisterSingle,

        /// <summary>
        /// Register the new implementation as a multi instance (i.e. new instance per-resolution)
        /// </summary>
        RegisterMultiple,

        /// <summary>
        /// Fail the registration
        /// </summary>
        Fail,
    }

    /// <summary>
    /// Action to take when resolving a named registration fails
    /// </summary>
    /// <summary>
    /// This is primarily for backwards compatibility
    /// </summary>
    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Try to resolve the unnamed version
        /// </summary>
        AttemptUnnamedResolution,
        
        /// <summary>
        /// Fail the resolution with and exception
        /// </summary>
        Fail,
    }

    /// <summary>
    /// Action to take when resolving an unregistered type fails.
    /// </summary>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to construct the type even though it is not registered.
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// Fail resolution by throwing an exception.
        /// </summary>
        Fail,

        /// <summary>
        /// Attempt to resolve only if the type is generic, otherwise fail.
        /// </summary>
        GenericsOnly,
    }

}
