using System;

namespace ralsalio.prinora.api
{
	/// <summary>Type of the captured biometric data.</summary>
    public enum AcquisitionType {

    /// <summary>
    /// Capture a slap with right hand starting with the thumb.
    /// </summary>
	  SLAP_RIGHT_FOUR,

    /// <summary>
    /// Capture a slap with left hand starting with the little finger.
    /// </summary>
    SLAP_LEFT_FOUR,

    /// <summary>
    /// Capture a slap with both hands thumbs only.
    /// </summary>
    SLAP_BOTH_THUMBS,

    /// <summary>
    /// Capture a slap with both hands forefnigers only.
    /// </summary>
    SLAP_BOTH_FOREFINGERS,

    /// <summary>
    /// Capture a slap with both hands wihtout both thumbs.
    /// </summary>
    SLAP_BOTH_NO_THUMBS,

    /// <summary>
    /// Capture a slap with both hands (10 fingers fixed scenario).
    /// </summary>
    SLAP_ALL,

    /// <summary>
    /// Capture fingers rolled (in almost all configurations, you should capture the 10-fingers rolled if you want to perform matching)
    /// </summary>
    ROLLED_ALL,

    /// <summary>
    /// Capture a slap with both hands (10 fingers fixed scenario) and rolled fingers (Intersec option only)
    /// </summary>
    SLAP_ROLLED_ALL,

    /// <summary>
    /// Capture a slap with both hands (10 fingers fixed scenario) rolled fingers and palm (Intersec option only)
    /// </summary>
    SLAP_ROLLED_PALM_ALL,

    /// <summary>
    /// Capture a slap with both hands (10 fingers fixed scenario) rolled fingers and palm (Intersec option only)
    /// The standard should be used (PALM_STANDARD for the generated CBEFF)
    /// </summary>
    SLAP_ROLLED_PALM_STANDARD,

    /// <summary>
    /// Capture both hands on the platen (10 fingers mobile scenario).
    /// </summary>
    HAND
  }
}
