namespace ralsalio.prinora.api
{
	/// <summary>Template format.</summary>
    public enum TemplateFormat
	{
		/// <summary>PROPRIETARY</summary>
		/// <remarks>Proprietary Ralsalio format. Available on MSO1300 E2/E3 and Lscan1000</remarks>
		PROPRIETARY,
		/// <summary>ISO_19794_2_2005</summary>
		/// <remarks>The template corresponds to the ISO/IEC FCD 19974-2 (July 2005). It's a standard template.</remarks>
		ISO_19794_2_2005
    }	
}
