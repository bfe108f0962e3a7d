using System;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using System.Globalization;

namespace Obretor.Net.Tools.SDK.Core
{
    public static class PaddingUtils
    {
        #region Public Methods

        /// <summary>
        /// Дополнить объект типа DateTime заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="SourceFormat">Формат строкового представления, в котором объект хранится в колонке</param>
        /// <param name="Format"> + Формат строкового представления, в котором объект хранится в колонке</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель: по умолчанию символьный пробел</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadDateTime(string Value, string SourceFormat, string Format, int Length, AlignmentTypes Alignment)
        {
            // Pads with a space.
            return PadDateTime(Value, SourceFormat, Format, Length, ' ', Alignment);
        }

        /// <summary>
        /// Дополнить объект типа DateTime заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="SourceFormat">Формат строкового представления, в котором объект хранится в колонке</param>
        /// <param name="Format"> + Формат строкового представления, в котором объект хранится в колонке</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadDateTime(string Value, string SourceFormat, string Format, int Length, char PaddingChar, AlignmentTypes Alignment)
        {
            DateTime parsedDateTime = new DateTime();
            string format = null;

            // Value must match SourceFormat exactly and is parsed with the current culture. An
            // empty or unparseable value gives Length padding characters; for example, Length 8
            // with '0' gives "00000000".
            if (!String.IsNullOrEmpty(Value) && DateTime.TryParseExact(Value, SourceFormat, null, System.Globalization.DateTimeStyles.None, out parsedDateTime))
            {                
                switch (Alignment)
                {
                    case AlignmentTypes.LeftAlign: 
                        // Padding never shortens the text. A formatted date longer than Length is
                        // returned whole, so "dd.MM.yyyy" with Length 8 still gives 10 characters.
                        format = parsedDateTime.ToString(Format).PadRight(Length, PaddingChar);
                        break;
                    case AlignmentTypes.RightAlign: 
                        format = parsedDateTime.ToString(Format).PadLeft(Length, PaddingChar); 
                        break;
                    default: throw new ArgumentException("Unsupported padding alignment");
                }
            }
            else
                format = new string(PaddingChar, Length);

            return format;
        }


        /// <summary>
        /// Дополнить объект типа String заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель: по умолчанию символьный пробел</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadString(string Value, int Length, AlignmentTypes Alignment)
        {
            // Pads with a space.
            return PadString(Value, Length, ' ', Alignment); 
        }

        /// <summary>
        /// Дополнить объект типа String заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель: по умолчанию символьный пробел</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadString(string Value, int Length, char PaddingChar, AlignmentTypes Alignment)
        {
            string format = null;
            
            // A null or empty value becomes a full run of padding characters without checking
            // Alignment. Whitespace is padded like any other text.
            if (!String.IsNullOrEmpty(Value))
            {
                switch (Alignment)
                {
                    // A value longer than Length is returned unshortened.
                    case AlignmentTypes.LeftAlign: format = Value.PadRight(Length, PaddingChar); break;
                    case AlignmentTypes.RightAlign: format = Value.PadLeft(Length, PaddingChar); break;
                    default: throw new ArgumentException("Unsupported padding alignment");
                }
            }
            else
                format = new string(PaddingChar, Length);

            return format;
        }
        
        /// <summary>
        /// Дополнить объект типа числовое значение заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель: по умолчанию символьный пробел</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadDecimal(double? Value, int IntPartLength, int DecPartLength, string DecSeparator, AlignmentTypes Alignment)
        {
            // No thousand separator is inserted. The empty separator is never examined because
            // InsertThousandSeparator is false.
            return PadDecimal(Value, IntPartLength, DecPartLength, DecSeparator, "", ' ', false, Alignment);
        }

        /// <summary>
        /// Дополнить объект типа числовое значение заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель: по умолчанию символьный пробел</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadDecimal(double? Value, int IntPartLength, int DecPartLength, string DecSeparator, char PaddingChar, AlignmentTypes Alignment)
        {
            // null is passed for ThousandSeparator, which is harmless because the false flag
            // short-circuits the check before the separator is read.
            return PadDecimal(Value, IntPartLength, DecPartLength, DecSeparator, null, PaddingChar, false, Alignment);
        }

        /// <summary>
        /// Дополнить объект типа числовое значение заолнителем для соблюдения требований к формату строки положенной на хранение в базу данных
        /// </summary>
        /// <param name="Value">Значение поля</param>
        /// <param name="Length">Длина дополненной строки</param>
        /// <param name="PaddingChar">Символ-заполнитель</param>
        /// <param name="Alignment">Выравнивание строки</param>
        public static string PadDecimal(double? Value, int IntPartLength, int DecPartLength, string DecSeparator, string ThousandSeparator, char PaddingChar, bool InsertThousandSeparator, AlignmentTypes Alignment)
        {
            NumberFormatInfo numberFmtInfo = CultureInfo.CurrentCulture.NumberFormat;
            string format = null;
            string strFullForamt = null;
                       
            //определение фактической длины итоговой строки представляющей число
            int validResultlength = IntPartLength + (!DecSeparator.IsNullOrWhitespaces() ? 1 : 0) + DecPartLength;

            // A null value gives a blank field whose width includes the separator position.
            // IntPartLength 5, DecPartLength 2 and separator "," give 8 padding characters. This
            // width is computed before IntPartLength is widened below.
            if (!Value.HasValue) return new string(PaddingChar, validResultlength);
            // Both widths zero produce an empty string even when a value is present.
            if ((IntPartLength == 0) && (DecPartLength == 0)) return string.Empty;
            // A zero integer width is widened to one digit so that a value like 0.5 keeps its
            // leading zero.
            if ((IntPartLength == 0)) IntPartLength = 1;
            
            //формирование формата допуская обработку таких числоа как 9.99
            string strIntFormat = new string('#', IntPartLength);
            // The last integer placeholder becomes "0" so that values below 1 still show a digit:
            // IntPartLength 3 gives "##0". Integer digits beyond IntPartLength are never cut by
            // the format.
            strIntFormat = strIntFormat.Substring(0, strIntFormat.Length - 1) + "0";
            
            // With decimals the format is like "##0.00". Without decimals it is all '#', which
            // renders zero as an empty string. The value is truncated first so the format cannot
            // round 9.999 up to 10.00.
            strFullForamt = DecPartLength > 0 ? string.Format("{0}.{1}", strIntFormat, new string('0', DecPartLength)) : new string('#', IntPartLength);

            //отбрасывание числа до нужного количества цифр после запятой
            double truncatedValue = MathUtils.TruncateDecimal(Value.Value, DecPartLength);     
            
            //подгонка строки под формат
            string NumberSubstring = truncatedValue.ToString(strFullForamt, CultureInfo.InvariantCulture);  
            // Handles the empty result an all-'#' format gives for zero. The invariant culture
            // guarantees "." as the separator that the split below relies on.
            if (NumberSubstring.Length == 0)
            {
                if (DecPartLength == 0) NumberSubstring = "0"; else NumberSubstring = string.Format("0.0");
            }
            
            //прямой результат действий - целая и дробная части
            string[] result = NumberSubstring.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            
            //если указано форматировать каждые N символов в целой части разделителем, следует сделать это
            if(InsertThousandSeparator && !ThousandSeparator.IsNullOrWhitespaces())
            {
                // Digits are grouped on the reversed text so the short group ends up leftmost once
                // the text is reversed back. A minus sign is set aside, so only digits are grouped.
                string Sign = result[0].StartsWith("-") ? "-" : string.Empty;
                string ReverseIntPart = result[0].Substring(Sign.Length).Reverse();
                string[] FormattedIntPart = ReverseIntPart.SplitOnfixedLengthSubStrings(3);
                result[0] = Sign + string.Join(ThousandSeparator.ToString(), FormattedIntPart).Reverse();

                // The length is the digit count plus one per gap between groups, which assumes a
                // one-character separator. When it exceeds IntPartLength, leading characters are
                // cut: 7 digits give 9 characters, and with IntPartLength 8 the first character is
                // dropped.
                int totalLenght = Sign.Length + ReverseIntPart.Length + (FormattedIntPart.Length - 1);
                if(totalLenght > IntPartLength) result[0] = result[0].Substring(totalLenght - IntPartLength, result[0].Length - (totalLenght - IntPartLength));
            }
            
            //определение длины общей строки            
            if (result.Length == 1 || DecPartLength == 0)
            {
                 // No fraction was produced or requested, so only the integer part is padded to
                 // IntPartLength and no separator is appended.
                 switch (Alignment)
                {
                    case AlignmentTypes.LeftAlign: format = result[0].PadRight(IntPartLength, PaddingChar); break;
                    case AlignmentTypes.RightAlign: format = result[0].PadLeft(IntPartLength, PaddingChar); break;
                    default: throw new ArgumentException("Unsupported padding alignment");
                }
            }
            else
            {
                // Both alignments left-pad the integer part, which keeps the separator in a fixed
                // column. The fraction already has exactly DecPartLength digits from the "0"
                // placeholders.
                switch (Alignment)
                {
                    case AlignmentTypes.LeftAlign: format = result[0].PadLeft(IntPartLength, PaddingChar) + DecSeparator +  result[1]; break;
                    case AlignmentTypes.RightAlign: format = result[0].PadLeft(IntPartLength, PaddingChar) + DecSeparator + result[1]; break;
                    default: throw new ArgumentException("Unsupported padding alignment");
                }                
            }
            return format;           
        }

        #region Types
        /// <summary>
        /// Any other value makes the pad methods throw ArgumentException, but only when there is a
        /// value to format.
        /// </summary>
        public enum AlignmentTypes : int { LeftAlign = 0, RightAlign = 1 };
        #endregion
        #endregion
    }
}
