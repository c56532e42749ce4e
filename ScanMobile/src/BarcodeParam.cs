/*
 * Two enumerations: barcode reader settings numbered from zero in declaration order, and a
 * disable/enable pair valued zero and one.
 */
namespace ScanMobile
{
    public enum BarcodeParam
    {
        /// <summary>
        /// Only the first member has an explicit value; each later one is one more than the member
        /// before it, so inserting or reordering members shifts every following number.
        /// </summary>
        BBCR_PARAM_CODE39 = 0x00,
        BBCR_PARAM_UPC_A,
        BBCR_PARAM_UPC_E,
        BBCR_PARAM_EAN_13,
        BBCR_PARAM_EAN_8,
        BBCR_PARAM_DECODE_UPC_EAN_SUPPLEMENTAL,

        BBCR_PARAM_UPC_A_CHECK_DIGIT_TRANSMISSION,
        BBCR_PARAM_UPC_E_CHECK_DIGIT_TRANSMISSION,
        BBCR_PARAM_UPC_E1_CHECK_DIGIT_TRANSMISSION,

        BBCR_PARAM_CODE39_CHECK_DIGIT_TRANSMISSION,
        BBCR_PARAM_INTERLEAVED_2_OF_5_CHECK_DIGIT_TRANSMISSION,
        BBCR_PARAM_CODE_MSI_CHECK_DIGIT_TRANSMISSION,

        BBCR_PARAM_CODE39_CHECK_DIGIT,
        BBCR_PARAM_INTERLEAVED_2_OF_5_CHECK_DIGIT,
        BBCR_PARAM_CODE_MSI_CHECK_DIGITS,
        BBCR_PARAM_CODE_MSI_CHECK_DIGIT_TYPE,

        BBCR_PARAM_BOOKLAND_EAN

    } //enum

    public enum En_DisParam
    {
        BBCR_PARAM_DISABLE = 0x00,
        BBCR_PARAM_ENABLE

    } //enum

}
