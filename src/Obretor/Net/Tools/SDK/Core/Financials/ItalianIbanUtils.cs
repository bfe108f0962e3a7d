/*
 * Validates, splits and computes check characters for Italian bank account codes: the 27-character
 * IBAN and the 23-character BBAN, made of CIN, ABI, CAB and a 12-character account number. IBAN
 * validation checks the length and the IT or SM country prefix, then moves the first four
 * characters to the end, turns letters into numbers and checks that the result mod 97 is 1. BBAN
 * validation works out the CIN from ABI, CAB and account and compares it with the first character.
 * ScomposeIBAN and ScomposeBBAN validate first and then slice the parts into a BankAccountDetails
 * object. The CalculateCin and CalculateIbanCin overloads build on those splits and on private
 * helpers for zero padding, character mapping and long division.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Obretor.Net.Tools.SDK.Core.Financials
{
	public class ItalianIbanUtils
	{
		/// <summary>
		/// Read-only holder of the parts of an account code; objects built from a BBAN have an
		/// empty country code and IBAN check digits, so their IBAN equals their BBAN.
		/// </summary>
		public class BankAccountDetails
		{
			private string _CountryCode;
			private string _IbanCin;
			private string _Cin;
			private string _Abi;
			private string _Cab;
			private string _AccountNumber;

			public BankAccountDetails(string countryCode, string ibanCin, string cin, string abi, string cab, string accountNumber)
			{
				_CountryCode = countryCode;
				_IbanCin = ibanCin;
				_Cin = cin;
				_Abi = abi;
				_Cab = cab;
				_AccountNumber = accountNumber;
			}

			public string CountryCode { get { return _CountryCode; } }
			public string IbanCin { get { return _IbanCin; } }
			public string Cin { get { return _Cin; } }
			public string Abi { get { return _Abi; } }
			public string Cab { get { return _Cab; } }
			public string AccountNumber { get { return _AccountNumber; } }

			public string BBAN
			{
				get
				{
					return Cin + Abi + Cab + AccountNumber;
				}
			}

			public string IBAN
			{
				get
				{
					return CountryCode + IbanCin + Cin + Abi + Cab + AccountNumber;
				}
			}
		}

		/// <summary>
		/// Field widths: 2 + 2 + 1 + 5 + 5 + 12 = 27 for the IBAN, and the last four widths add up
		/// to 23 for the BBAN.
		/// </summary>
		private const int L_IBAN = 27;
		private const int L_BBAN = 23;
		private const int L_CIN = 1;
		private const int L_CONTO = 12;
		private const int L_ABI = 5;
		private const int L_CAB = 5;
		private const int L_COUNTRY_CODE = 2;
		private const int L_IBAN_CIN = 2;

		public enum BbanValidationReturnCodes
		{
			BbanIsValid = 0,
			UnknownError = -1,
			InvalidLength = -10,
			InvalidCountryCode = -11,
			InvalidControlCodeCheck = -12
		}

		public enum IbanValidationReturnCodes
		{
			IbanIsValid = 0,
			UnknownError = -1,
			InvalidLength = -10,
			InvalidCountryCode = -11,
			InvalidControlCodeCheck = -12
		}

		public static IbanValidationReturnCodes ValidateItalianIBAN(string iban)
		{
			string notNormalizedControlCode = null;
			return ValidateItalianIBAN(iban, ref notNormalizedControlCode);
		}

		public static IbanValidationReturnCodes ValidateItalianIBAN(string value, ref string controlCode)
		{
			string[] validCountryCodes = new[] {"IT", "SM"};

			// value must not be null, since Trim is called before any check; uppercasing lets
			// lowercase input match the letter table in GetIbanControlCode.
			string t = value.Trim().ToUpper();
			if (t == string.Empty)
			{
				return IbanValidationReturnCodes.InvalidLength;
			}
			if (t.Length != L_IBAN)
			{
				return IbanValidationReturnCodes.InvalidLength;
			}

			string cc;
			cc = t.Substring(0, L_COUNTRY_CODE);

            char[] chars = cc.ToCharArray();
			foreach (char c in chars)
			{
				if (char.IsLetter(c) == false)
				{
					return IbanValidationReturnCodes.InvalidCountryCode;
				}
			}

			if (validCountryCodes != null && validCountryCodes.Length > 0)
			{
				bool validCountryMatchFound = false;
				foreach (string m1 in validCountryCodes)
				{
					if (string.Compare(m1, cc, true) == 0)
					{
						validCountryMatchFound = true;
						break;
					}
				}

				if (!validCountryMatchFound)
				{
					return IbanValidationReturnCodes.InvalidCountryCode;
				}
			}
			try
			{
				string s2 = GetIbanControlCode(t);
				int r;
				// Reduces the long digit string six digits at a time to stay within int range:
				// "1234567" gives 123456 % 97 = 72, then "727" % 97 = 48.
				while (s2.Length > 6)
				{
					r = int.Parse(s2.Substring(0, 6)) % 97;
					s2 = r + s2.Substring(6);
				}
				r = int.Parse(s2) % 97;
				// A remainder of 1 is the standard mod-97 condition for valid IBAN check digits.
				if (r != 1)
				{
					return IbanValidationReturnCodes.InvalidControlCodeCheck;
				}
			}
			catch
			{
				return IbanValidationReturnCodes.UnknownError;
			}

			return IbanValidationReturnCodes.IbanIsValid;
		}

		public static BbanValidationReturnCodes ValidateItalianBBAN(string iban)
		{
			string notNormalizedControlCode = null;
			return ValidateItalianBBAN(iban, ref notNormalizedControlCode);
		}

		public static BbanValidationReturnCodes ValidateItalianBBAN(string value, ref string controlCode)
		{

			// value must not be null; after trimming, exactly 23 characters are required.
			string t = value.Trim().ToUpper();
			if (t == string.Empty)
			{
				return BbanValidationReturnCodes.InvalidLength;
			}
			if (t.Length != L_BBAN)
			{
				return BbanValidationReturnCodes.InvalidLength;
			}
			// The first character is the CIN of ABI, CAB and account.
			try
			{
				// CIN, ABI and CAB are sliced by fixed offsets 0, 1 and 6, and the account is
				// everything from offset 11.
				if (CalculateCin(t.Substring(L_CIN, L_ABI), t.Substring(L_CIN + L_ABI, L_CAB), t.Substring(L_CIN + L_ABI + L_CAB)) != t.Substring(0, L_CIN))
				{
					return BbanValidationReturnCodes.InvalidControlCodeCheck;
				}
			}
			catch
			{
				return BbanValidationReturnCodes.UnknownError;
			}

			return BbanValidationReturnCodes.BbanIsValid;
		}

		/// <summary>
		/// Moves the first four characters to the end and replaces each character by its index in
		/// the digits-then-letters table, so "IT60" at the end becomes "182960"; any other
		/// character throws.
		/// </summary>
		public static string GetIbanControlCode(string codiceIBAN)
		{
			var sb = new StringBuilder();
			var s = codiceIBAN.Substring(4) + codiceIBAN.Substring(0, 4);
			foreach (char c in s)
			{
				int r = ("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ").IndexOf(c);
				if (r == -1)
				{
					throw new Exception("Caratteri non validi nella stringa");
				}
				sb.Append(r);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns the validation code; scomposedDetails is only assigned when the IBAN is valid.
		/// </summary>
		public static IbanValidationReturnCodes ScomposeIBAN(string iban, ref BankAccountDetails scomposedDetails)
		{
			IbanValidationReturnCodes iBANValid = ValidateItalianIBAN(iban);
			if (iBANValid != IbanValidationReturnCodes.IbanIsValid)
				return iBANValid;
			iban = iban.Trim().ToUpper();

			//Nomi delle sottostringhe
			string countryCode = iban.Substring(0, L_COUNTRY_CODE);
			string ibanCin = iban.Substring(L_COUNTRY_CODE, L_IBAN_CIN);
			string cin = iban.Substring(L_COUNTRY_CODE + L_IBAN_CIN, L_CIN);
			string abi = iban.Substring(L_COUNTRY_CODE + L_IBAN_CIN + L_CIN, L_ABI);
			string cab = iban.Substring(L_COUNTRY_CODE + L_IBAN_CIN + L_CIN + L_ABI, L_CAB);
			// Offsets 0, 2, 4, 5 and 10 give country, check digits, CIN, ABI and CAB; the account
			// runs from offset 15 to the end.
			string conto = iban.Substring(L_COUNTRY_CODE + L_IBAN_CIN + L_CIN + L_ABI + L_CAB, iban.Length - (L_COUNTRY_CODE + L_IBAN_CIN + L_CIN + L_ABI + L_CAB));

			scomposedDetails = new BankAccountDetails(countryCode, ibanCin, cin, abi, cab, conto);

			return iBANValid;
		}

		/// <summary>
		/// Same pattern as ScomposeIBAN, with the BBAN starting at its CIN.
		/// </summary>
		public static BbanValidationReturnCodes ScomposeBBAN(string bban, ref BankAccountDetails scomposedDetails)
		{
			BbanValidationReturnCodes bBANValid = ValidateItalianBBAN(bban);
			if (bBANValid != BbanValidationReturnCodes.BbanIsValid)
				return bBANValid;
			bban = bban.Trim().ToUpper();

			//Nomi delle sottostringhe
			string cin = bban.Substring(0, L_CIN);
			string abi = bban.Substring(L_CIN, L_ABI);
			string cab = bban.Substring(L_CIN + L_ABI, L_CAB);
			string conto = bban.Substring(L_CIN + L_ABI + L_CAB, bban.Length - (L_CIN + L_ABI + L_CAB));

			scomposedDetails = new BankAccountDetails(string.Empty, string.Empty, cin, abi, cab, conto);

			return bBANValid;
		}

		// Calcolo del CIN IBAN
		public static string CalculateIbanCin(string iban)
		{
			BankAccountDetails scomposedAccoutDetails = null;

			IbanValidationReturnCodes iBANValid = ScomposeIBAN(iban, ref scomposedAccoutDetails);
			if (iBANValid != IbanValidationReturnCodes.IbanIsValid)
				return null;

			return CalculateIbanCin(scomposedAccoutDetails.CountryCode, scomposedAccoutDetails.BBAN);
		}

		/// <summary>
		/// Recupero di CinIban
		/// </summary>
		/// <param name="countryCode"></param>
		/// <param name="bban"></param>
		/// <returns>Cin iban calcolato</returns>
		public static string CalculateIbanCin(string countryCode, string bban)
		{
			//Creiamo la stringa e la posizioniamo provvisoriamente a zero
			bban = normalizzaIBAN(bban);
			// The check digits are set to "00" while computing; normalizzaIBAN drops any character
			// that is not an uppercase letter or a digit.
			string codiceIBAN = countryCode + "00" + bban;

			//Portiamo i primi quattro caratteri in fondo alla stringa
			codiceIBAN = codiceIBAN.Substring(4) + codiceIBAN.Substring(0, 4);

			//Convertiamo i caratteri alfabetici in numerici
			string valoreNumerico = alfaToNumber(codiceIBAN);

			//Archiviniamo il valore per poterlo utilizzare dopo le operazioni
			//di calcolo
			string val_per_CIN = valoreNumerico;

			//Dividiamo il valore numerico per 97
			string[] comb1 = integerDivision(val_per_CIN, 97.ToString());

			//Sottraiamo il resto della divisione a 98
			//Il risultato rappresenta il Cin-Iban calcolato
			int iri = int.Parse(comb1[1]);
			// The check value is 98 minus the mod-97 remainder, padded to two digits: a remainder
			// of 95 gives "03".
			iri = 98 - iri;

			//Finito. Restituiamo il CIn
			return iri.ToString("00");
		}

		#region Calcolo dei CIN separati dalle cifre dell'Iban (ovvero dai dati scorporati)

		/// <summary>
		/// Computes the CIN from the ABI, CAB and account of a validated IBAN, or returns null if
		/// the IBAN is invalid.
		/// </summary>
		public static string CalculateCinFromIban(string iban)
		{
			BankAccountDetails scomposedAccoutDetails = null;

			IbanValidationReturnCodes iBANValid = ScomposeIBAN(iban, ref scomposedAccoutDetails);
			if (iBANValid != IbanValidationReturnCodes.IbanIsValid)
				return null;

			return CalculateCin(scomposedAccoutDetails.Abi, scomposedAccoutDetails.Cab, scomposedAccoutDetails.AccountNumber);
		}

		public static string CalculateCin(string bban)
		{
			BankAccountDetails scomposedAccoutDetails = null;

			BbanValidationReturnCodes bBANValid = ScomposeBBAN(bban, ref scomposedAccoutDetails);
			if (bBANValid != BbanValidationReturnCodes.BbanIsValid)
				return null;

			return CalculateCin(scomposedAccoutDetails.Abi, scomposedAccoutDetails.Cab, scomposedAccoutDetails.AccountNumber);
		}

		/// <summary>
		/// Pads ABI and CAB to 5 characters and the account to 12, then adds up a value for each of
		/// the 22 characters and maps the sum mod 26 to a letter.
		/// </summary>
		public static string CalculateCin(string abi, string cab, string accountNumber)
		{
			var valori = new[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28};
			var pesi = new[] {1, 0, 5, 7, 9, 13, 15, 17, 19, 21, 2, 4, 18, 20, 11, 3, 6, 8, 12, 14, 16, 10, 22, 25, 24, 23, 27, 28, 26};

			// Il codice abi e il codice cab devono essere a 5 caratteri
			// Codice ABI
			if (abi.Length != L_ABI)
			{
				abi = normalizzaDati(abi, L_ABI);
			}
			if (cab.Length != L_CAB)
			{
				cab = normalizzaDati(cab, L_CAB);
			}

			// Il codice del conto corrente deve essere a 12 caratteri
			// Codice C/C
			accountNumber = normalizzaContoCorrente(accountNumber);
			if (accountNumber.Length != L_CONTO)
			{
				accountNumber = accountNumber.PadRight(L_CONTO);
			}

			string val_cin = abi + cab + accountNumber;
			int sommaCin = 0;

			int i;
			char[] matriceCarattere = val_cin.ToUpper().ToCharArray();
			// Each character is looked up first among the digits and then in the
			// letters-dash-dot-space table; even positions (0, 2, ...) take their weight from pesi
			// and odd positions from valori.
			for (i = 0; i < 22; i++)
			{
				int posizCar = ("0123456789").IndexOf(matriceCarattere[i]);
				if (posizCar < 0)
				{
					posizCar = ("ABCDEFGHIJKLMNOPQRSTUVWXYZ-. ").IndexOf(matriceCarattere[i]);
				}
				if (posizCar < 0)
				{
					// A character in neither table returns Environment.NewLine, which never equals
					// a one-character CIN, so ValidateItalianBBAN then reports a check failure.
					return Environment.NewLine;
				}
				else if (i % 2 == 0)
				{
					//DISPARI
					sommaCin = sommaCin + pesi[posizCar];
				}
				else
				{
					//PARI
					sommaCin += valori[posizCar];
				}
			}

			// sommaCin % 26 is in 0 to 25, so only the letters A to Z of the table can be chosen.
			return ("ABCDEFGHIJKLMNOPQRSTUVWXYZ-. ").Substring(sommaCin % 26, 1);
		}

		#endregion

		#region Funzioni per il Calcolo del CIN Italiano (ovvero delle cifre contenute nell'CIN)

		// normalizzaDati
		// normalizzazione dei dati. Le parti non significative vengono riempite di zero
		// contoCorrente deve avere lunghezza 12, abi 5, cab 5
		private static string normalizzaDati(string codice, int lunghezza)
		{
			// Left-pads with zeros and keeps the rightmost lunghezza characters: "123" with 5
			// gives "00123", and "1234567" with 5 gives "34567".
			codice = codice.Trim();
			int l = codice.Length;
			if (l < lunghezza)
			{
				codice = "".PadLeft(lunghezza, '0') + codice;
				l = l + lunghezza;
			}
			l = l - lunghezza;
			if (l < 0)
			{
				l = 0;
			}
			codice = codice.Substring(l);
			return codice;
		}

		// normalizzaContoCorrente
		private static string normalizzaContoCorrente(string contoCorrenteValue)
		{
			// Removes every space, including inner ones, before padding the account to 12
			// characters.
			contoCorrenteValue = contoCorrenteValue.Trim();
			int idx = contoCorrenteValue.IndexOf(' ');
			while (idx >= 0)
			{
				contoCorrenteValue = contoCorrenteValue.Remove(idx, 1);
				idx = contoCorrenteValue.IndexOf(' ');
			}
			return normalizzaDati(contoCorrenteValue, L_CONTO);
		}

		//normalizzaIBAN
		private static string normalizzaIBAN(string iban)
		{
			var sb = new StringBuilder();
			foreach (char c in iban)
			{
				if (("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789").IndexOf(c) != -1)
				{
					//Abbiamo un carattere valido
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		//alfaToNumber
		private static string alfaToNumber(string value)
		{
			var sb = new StringBuilder();
			foreach (char c in value)
			{
				int r = ("ABCDEFGHIJKLMNOPQRSTUVWXYZ").IndexOf(c);
				if (r != -1)
				{
					sb.Append(r + 10);
				}
				else
				{
					sb.Append(c);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Long division on decimal strings: each digit is appended to the running remainder, the
		/// divisor is subtracted as many times as it fits, and the count becomes the next quotient
		/// digit; result [0] is the quotient and [1] the remainder.
		/// </summary>
		private static string[] integerDivision(string operatorA, string operatorB)
		{

			var sbRetVal = new StringBuilder();
			var sbRemainder = new StringBuilder();

			double divisore;

			//Validiamo il parametro (divisore)
			if (!double.TryParse(operatorB, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out divisore))
			{
				throw new Exception("Divisore errato");
			}

			for (int i = 0; i < operatorA.Length; i++)
			{
				sbRemainder.Append(operatorA.Substring(i, 1));

				string tmpRemainder = sbRemainder.ToString();

				//Validiamo il parametro (dividendo)
				double tmpDivVal = 0;

				if (!double.TryParse(tmpRemainder, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out tmpDivVal))
				{
					throw new Exception("Dividendo Errato");
				}

				int iQuoziente = 0; //intero del quoziente

				while (tmpDivVal >= divisore)
				{
					tmpDivVal = tmpDivVal - divisore;
					iQuoziente = iQuoziente + 1;
				}

				// "1234" / "97" gives quotient digits 0, 0, 1, 2 and remainders 1, 12, 26, 70, so
				// the result is quotient "12" and remainder "70".
				sbRetVal.Append(iQuoziente);
				string sResto = tmpDivVal.ToString("0");
				sbRemainder = new StringBuilder();

				sbRemainder.Append(sResto);
			}

			var retVal = new string[2];
			retVal[1] = sbRemainder.ToString();
			retVal[0] = sbRetVal.ToString();

			// Leading zeros of the quotient are removed, and an empty result becomes "0".
			while (retVal[0].StartsWith("0"))
			{
				retVal[0] = retVal[0].Substring(1);
			}

			if (retVal[0] == "")
			{
				retVal[0] = "0";
			}

			return retVal;
		}

		#endregion
	}
}
