/*
 * Names the MAPI property-type codes, the low 16 bits of a property tag, so code that reads a tag
 * can pick how to decode its value; PT_STRING8 marks an 8-bit string and PT_UNICODE a UTF-16 one.
 */
namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// MAPI property types
    /// </summary>
    public class HeaderConstants
    {
        public const ushort PT_UNSPECIFIED = 0x0000;
        public const ushort PT_NULL = 0x0001;
        public const ushort PT_I2 = 0x0002;
        public const ushort PT_LONG = 0x0003;
        public const ushort PT_R4 = 0x0004;
        public const ushort PT_DOUBLE = 0x0005;
        public const ushort PT_ERROR = 0x000A;
        public const ushort PT_BOOLEAN = 0x000B;
        public const ushort PT_I8 = 0x0014;
        public const ushort PT_STRING8 = 0x001E;
        public const ushort PT_UNICODE = 0x001F;
        public const ushort PT_SYSTIME = 0x0040;
        public const ushort PT_CLSID = 0x0048;
        public const ushort PT_BINARY = 0x0102;
    }
}
