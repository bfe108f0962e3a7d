/*
 * Checks the Italian IBAN and BBAN helpers and the padding and truncation helpers against fixed
 * inputs with known exact outputs. The IBAN tests start from one valid account held in two
 * constants, and most failing cases change a single part of it, so each isolates one kind of
 * validation failure. The padding tests use the static import of PaddingUtils and cover alignment,
 * fill characters, null values, date reformatting, decimal separators and thousands grouping.
 */
using System;
using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.Core.Financials;
using Xunit;
using static Obretor.Net.Tools.SDK.Core.PaddingUtils;

namespace PellaRen.Tests
{
    public class ItalianIbanTests
    {
        /// <summary>
        /// The IBAN is IT and its two check digits followed by the 23-character value in Bban, and
        /// the tests below rely on the two constants agreeing.
        /// </summary>
        private const string Iban = "IT60X0542811101000000123456";
        private const string Bban = "X0542811101000000123456";

        [Fact]
        public void A_valid_IBAN_and_its_BBAN_are_accepted_split_and_their_check_codes_computed()
        {
            // Lower-case input is accepted, so validation is case-insensitive.
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.IbanIsValid, ItalianIbanUtils.ValidateItalianIBAN(Iban.ToLower()));
            Assert.Equal(ItalianIbanUtils.BbanValidationReturnCodes.BbanIsValid, ItalianIbanUtils.ValidateItalianBBAN(Bban));
            Assert.Equal("60", ItalianIbanUtils.CalculateIbanCin("IT", Bban));
            Assert.Equal("60", ItalianIbanUtils.CalculateIbanCin(Iban));
            Assert.Equal("X", ItalianIbanUtils.CalculateCin("05428", "11101", "000000123456"));
            // Shortened ABI and account parts give the same check letter as the full parts above,
            // so they are treated as if zero-padded to 5 and 12 digits.
            Assert.Equal("X", ItalianIbanUtils.CalculateCin("5428", "11101", "123456"));
            Assert.Equal("X", ItalianIbanUtils.CalculateCin(Bban));
            Assert.Equal("X", ItalianIbanUtils.CalculateCinFromIban(Iban));
        }

        [Fact]
        public void Split_cuts_the_parts_from_the_value_that_was_validated()
        {
            ItalianIbanUtils.BankAccountDetails iban = null, bban = null;
            // Surrounding spaces and lower case are accepted, and the parts and the IBAN property
            // come back from the trimmed, upper-cased value.
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.IbanIsValid, ItalianIbanUtils.ScomposeIBAN(" it60x0542811101000000123456 ", ref iban));
            Assert.Equal(new[] { "IT", "60", "X", "05428", "11101", "000000123456" }, new[] { iban.CountryCode, iban.IbanCin, iban.Cin, iban.Abi, iban.Cab, iban.AccountNumber });
            Assert.Equal(Iban, iban.IBAN);

            Assert.Equal(ItalianIbanUtils.BbanValidationReturnCodes.BbanIsValid, ItalianIbanUtils.ScomposeBBAN(" " + Bban.ToLower(), ref bban));
            // A BBAN carries no country, so CountryCode comes back as an empty string rather than
            // null.
            Assert.Equal(new[] { "", "X", "05428", "11101", "000000123456" }, new[] { bban.CountryCode, bban.Cin, bban.Abi, bban.Cab, bban.AccountNumber });
        }

        [Fact]
        public void Wrong_length_country_characters_or_check_codes_are_told_apart()
        {
            // Blank input and a value one character too long are both reported as wrong length
            // rather than as an unknown error.
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.InvalidLength, ItalianIbanUtils.ValidateItalianIBAN("  "));
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.InvalidLength, ItalianIbanUtils.ValidateItalianIBAN(Iban + "0"));
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.InvalidCountryCode, ItalianIbanUtils.ValidateItalianIBAN("DE60X0542811101000000123456"));
            // A digit where a country letter belongs is a country-code error, not a character
            // error.
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.InvalidCountryCode, ItalianIbanUtils.ValidateItalianIBAN("1T60X0542811101000000123456"));
            // Only the check digits differ from the valid IBAN, so this case isolates the
            // check-digit test.
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.InvalidControlCodeCheck, ItalianIbanUtils.ValidateItalianIBAN("IT61X0542811101000000123456"));
            // A character that is neither letter nor digit in the account part falls through to
            // UnknownError rather than a specific code.
            Assert.Equal(ItalianIbanUtils.IbanValidationReturnCodes.UnknownError, ItalianIbanUtils.ValidateItalianIBAN("IT60X05428111010000001234#6"));

            ItalianIbanUtils.BankAccountDetails details = null;
            Assert.Equal(ItalianIbanUtils.BbanValidationReturnCodes.InvalidLength, ItalianIbanUtils.ScomposeBBAN("X054281110", ref details));
            Assert.Equal(ItalianIbanUtils.BbanValidationReturnCodes.InvalidControlCodeCheck, ItalianIbanUtils.ValidateItalianBBAN("Y0542811101000000123456"));
            // The failed ScomposeBBAN must leave its ref argument null; the ValidateItalianBBAN
            // call in between does not touch it.
            Assert.Null(details);
            // Both helpers return null when the value given fails its own check, instead of
            // computing the correct code.
            Assert.Null(ItalianIbanUtils.CalculateCin("Y0542811101000000123456"));
            Assert.Null(ItalianIbanUtils.CalculateIbanCin("IT61X0542811101000000123456"));
        }
    }

    public class PaddingTests
    {
        [Fact]
        public void Strings_and_dates_are_padded_to_their_width()
        {
            // The width is that of the whole result; the side opposite the alignment is filled,
            // with spaces when no fill character is given.
            Assert.Equal("ab   ", PadString("ab", 5, AlignmentTypes.LeftAlign));
            Assert.Equal("000ab", PadString("ab", 5, '0', AlignmentTypes.RightAlign));
            // A null string becomes a run of the fill character at the full width.
            Assert.Equal("*****", PadString(null, 5, '*', AlignmentTypes.RightAlign));
            // The input is parsed with the first format and rewritten with the second, and the
            // 10-character date is then padded to 12.
            Assert.Equal("  31/12/2020", PadDateTime("20201231", "yyyyMMdd", "dd/MM/yyyy", 12, AlignmentTypes.RightAlign));
            // Text that does not parse with the input format becomes all fill characters at the
            // requested width.
            Assert.Equal("00000000", PadDateTime("31-12", "yyyyMMdd", "dd/MM/yyyy", 8, '0', AlignmentTypes.LeftAlign));
            // An alignment value outside the enum is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => PadString("ab", 5, (AlignmentTypes)7));
        }

        [Fact]
        public void Decimals_are_truncated_in_decimal_not_binary_arithmetic()
        {
            // 1.15 and 2.01 have no exact binary form, and in double arithmetic 1.15 * 100 comes
            // out just under 115, so truncating that way would give 1.14 and 2.00; the expected
            // values keep the digits as written.
            Assert.Equal(1.15, MathUtils.TruncateDecimal(1.15, 2));
            Assert.Equal(2.01, MathUtils.TruncateDecimal(2.01, 2));
            // Truncation goes toward zero for negatives, so -2.789 becomes -2.78, not -2.79.
            Assert.Equal(-2.78, MathUtils.TruncateDecimal(-2.789, 2));
            // An integer width of 5, the separator and 2 decimals make 8 characters: four spaces
            // and 1,15.
            Assert.Equal("    1,15", PadDecimal(1.15, 5, 2, ",", AlignmentTypes.RightAlign));
            // 9.999 is truncated to 9,99, not rounded up to 10,00.
            Assert.Equal("    9,99", PadDecimal(9.999, 5, 2, ",", AlignmentTypes.LeftAlign));
            // With 0 decimals no separator is written, so the result is exactly 5 wide.
            Assert.Equal("0    ", PadDecimal(0, 5, 0, ",", AlignmentTypes.LeftAlign));
            // A null value gives blanks of the full width, 5 + 1 + 2.
            Assert.Equal("        ", PadDecimal(null, 5, 2, ",", AlignmentTypes.RightAlign));
        }

        [Fact]
        public void Thousands_are_grouped_after_the_minus_sign()
        {
            // Grouped, 1234 becomes 1.234, taking 5 of the 7 integer places, so two spaces lead
            // and the whole is 7 + 1 + 2 = 10 characters.
            Assert.Equal("  1.234,50", PadDecimal(1234.5, 7, 2, ",", ".", ' ', true, AlignmentTypes.RightAlign));
            // The minus sign counts inside the integer width: -123 takes 4 of the 5 places and one
            // space leads.
            Assert.Equal(" -123,00", PadDecimal(-123, 5, 2, ",", ".", ' ', true, AlignmentTypes.RightAlign));
            // -123.456 fills all 8 integer places, so no padding is added, and the grouping dot
            // starts after the sign rather than before it.
            Assert.Equal("-123.456,00", PadDecimal(-123456, 8, 2, ",", ".", ' ', true, AlignmentTypes.RightAlign));
        }
    }
}
