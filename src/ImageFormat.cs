namespace ralsalio.prinora.api
{
	/// <summary>Format of the captured images.</summary>
    public enum ImageFormat
	{
		/// <summary>WSQ</summary>
		/// <remarks>F.21-1c FBI WSQ image compression format.</remarks>
		WSQ,
		/// <summary>ISO_19794_4_2005</summary>
		/// <remarks>ISO/IEC FCD 19794-4 (July 2005).</remarks>
		ISO_19794_4_2005
    }	
}
