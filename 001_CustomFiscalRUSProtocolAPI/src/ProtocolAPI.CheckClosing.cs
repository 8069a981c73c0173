/*
 * Builds and sends the check-closing command through three CheckClosing overloads; each later
 * overload takes the earlier one's parameters plus a few more. Each overload checks the operator
 * password and the lengths of the enabled text fields, and once one check fails the later checks
 * are skipped. It then fills tmpData with two flag bytes, five 8-byte payment amounts and the
 * enabled strings. The request is sent as SCMD_CHECK_CLOSING through SendCommandToPrinter. Any
 * nonzero error code, whether from validation or from the printer, is returned in a fresh
 * APICheckClosingResponse that carries the code and its description.
 */
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
		/// <summary>
		/// Base overload: the flag byte b2 carries only the payment-address and payment-place bits.
		/// Each hasX flag both sets a bit and decides whether its string is appended, so each
		/// string must be non-null when its flag is true, because its Length is read. A string
		/// whose flag is false is neither checked nor sent. The amounts are sent as given, with no
		/// range or sign check.
		/// </summary>
		public APICheckClosingResponse CheckClosing(String operatorPassword, Int64 amountPaymentCash, Boolean cashRounding, Int64 amountPaymentCashless, Int64 amountPaymentAdvance, Int64 amountPaymentCredit, Int64 amountPaymentOther, RoundingEnum additionalRounding, Boolean hasAdditionalPropertyCheck, String additionalPropertyCheckText, Boolean hasFieldReceiver, String receiver, Boolean hasFieldReceiverInn, String receiverInn, Boolean hasAdditionalUserProperty, String additionalUserPropertyName, String additionalUserPropertyValue, Boolean hasAddresOfPayment, String addresOfPayment, Boolean hasPlaceOfPayment, String placeOfPayment)
        {
            // Every later step reads response.ErrorCode, so the password check's result is the
            // starting error state. A nonzero code here skips all length checks and the send.
            APICheckClosingResponse response = new APICheckClosingResponse(CheckOperatorPassword(operatorPassword));

            // Each check runs only while ErrorCode is still zero, so the first failing check sets
            // the description that is returned. Both operands of & are plain booleans, so
            // evaluating both sides does no harm.
            if ((response.ErrorCode == 0) & hasAdditionalPropertyCheck)
            {
                // The limit counts UTF-16 characters as String.Length does, measured before any
                // encoding. A 16-character text passes and a 17-character text is rejected with
                // E_INVALID_VALUE.
                if (additionalPropertyCheckText.Length > 16)
                {
                     response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                     { 
                         ErrorDescription = "additionalPropertyCheckText too long"
                     };
                }
            }

            if ((response.ErrorCode == 0) & hasFieldReceiver)
            {
                if (receiver.Length > 256)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiver too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasFieldReceiverInn)
            { 
                // A 12-character receiverInn is accepted and a 13-character one is rejected.
                if (receiverInn.Length > 12)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiverInn too long"
                    };
                }
            }

            // The name and value of the user property share one flag and are checked one after the
            // other. A name over 64 characters blocks the value check, because ErrorCode is then
            // nonzero.
            if ((response.ErrorCode == 0) & hasAdditionalUserProperty)
            {
                if (additionalUserPropertyName.Length > 64)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Name too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasAdditionalUserProperty)
            {
                if (additionalUserPropertyValue.Length > 256)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Value too long"
                    };
                }
            }

            // The payload is built and sent only if the password and every enabled length check
            // passed.
            if (response.ErrorCode == 0)
            {

                // Positions 0 to 4 are the presence bits for the optional text fields, plus the
                // cashRounding bit at position 3. Positions 5 to 7 hold the additionalRounding
                // choice. This first value already equals the NoRounding case, so a RoundingEnum
                // value not listed in the switch leaves positions 5 to 7 all false.
                BitArray b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });

                // Positions 5, 6 and 7 form a small code, not one bit per choice. Cashless sets
                // position 5 only, Advance position 6 only, Credit positions 5 and 6 together, and
                // Other position 7 only.
                switch (additionalRounding)
                {
                    case RoundingEnum.NoRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });
                        break;
                    case RoundingEnum.CashlessRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, false, false });
                        break;
                    case RoundingEnum.AdvanceRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, true, false });
                        break;
                    case RoundingEnum.CreditRounding:
                        // Credit is the only case that sets two rounding positions at once:
                        // positions 5 and 6 are true and position 7 is false.
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, true, false });
                        break;
                    case RoundingEnum.OtherRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, true });
                        break;
                }

                // Second flag byte: position 0 tells whether addresOfPayment is appended and
                // position 1 whether placeOfPayment is. The other six positions are always false
                // in this overload.
                BitArray b2 = new BitArray(new Boolean[] { hasAddresOfPayment, hasPlaceOfPayment, false, false, false, false, false, false });

                // Called before anything is added to tmpData and tmpLongValue. Those are class
                // members, not locals, so this payload is assembled in state that belongs to the
                // object.
                FieldReset();

                // The formatted password bytes serve twice: they lead the payload and are also
                // passed separately to SendCommandToPrinter.
                Byte[] operatorPasswordToSend = FormatOperatorPassword(operatorPassword);

                // Fixed part of the payload: the password bytes, then one byte each from b1 and
                // b2. With an N-byte password the amounts therefore begin at offset N+2.
                tmpData.AddRange(operatorPasswordToSend);
                tmpData.Add(ConvertToByte(b1));
                tmpData.Add(ConvertToByte(b2));

                // Five amounts follow, each 8 bytes, in the fixed order cash, cashless, advance,
                // credit, other. That is 40 bytes, so the fixed part ends at offset N+42 whatever
                // the flags are.
                tmpLongValue = amountPaymentCash;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCashless;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentAdvance;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCredit;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentOther;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                // Optional strings follow in the same order as their flag positions: b1 positions
                // 0, 1, 2 and 4, then b2 positions 0 and 1. Each one is encoded with
                // GarraVio.GetBytesFromLengthPrefixedString, and a disabled field adds no bytes at
                // all.
                if (hasAdditionalPropertyCheck)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalPropertyCheckText));
                }
                if (hasFieldReceiver)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiver));
                }
                if (hasFieldReceiverInn)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiverInn));
                }
                // The user-property name and value are both appended under one flag, name first.
                if (hasAdditionalUserProperty)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyName));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyValue));
                }
                if (hasAddresOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addresOfPayment));
                }
                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }
                // The finished buffer is copied into the request with ToArray, so the request
                // holds its own array, separate from tmpData.
                BeldaZaRequestMessage request = new BeldaZaRequestMessage(BeldaZaConst.SCMD_CHECK_CLOSING) { Data = tmpData.ToArray() };
                // The printer's reply becomes the response. Its ErrorCode drives the final check
                // below.
                response = SendCommandToPrinter(operatorPasswordToSend, request) as APICheckClosingResponse;
            }

            // On any failure, whether from the password check, a length check or the printer, the
            // response is replaced by a new object built from the code and description alone. Any
            // other members take the values the constructor sets for that code.
            if (response.ErrorCode != 0)
            {
                response = new APICheckClosingResponse(response.ErrorCode) { ErrorDescription = response.ErrorDescription};
            }
            return response;
        }

        /// <summary>
        /// Adds two b2 bits: operationBetweenOrganizations at position 2 and automatMode at
        /// position 3. When automatMode is true, automatNumber is appended after all other strings.
        /// automatNumber has no length check and must be non-null when automatMode is true. All
        /// other steps match the base overload.
        /// </summary>
        public APICheckClosingResponse CheckClosing(String operatorPassword, Int64 amountPaymentCash, Boolean cashRounding, Int64 amountPaymentCashless, Int64 amountPaymentAdvance, Int64 amountPaymentCredit, Int64 amountPaymentOther, RoundingEnum additionalRounding, Boolean hasAdditionalPropertyCheck, String additionalPropertyCheckText, Boolean hasFieldReceiver, String receiver, Boolean hasFieldReceiverInn, String receiverInn, Boolean hasAdditionalUserProperty, String additionalUserPropertyName, String additionalUserPropertyValue, Boolean hasAddresOfPayment, String addresOfPayment, Boolean hasPlaceOfPayment, String placeOfPayment, Boolean operationBetweenOrganizations, Boolean automatMode, String automatNumber)
        {
            // Same validation chain as the base overload: password first, then the enabled length
            // limits, where the first failure wins.
            APICheckClosingResponse response = new APICheckClosingResponse(CheckOperatorPassword(operatorPassword));

            if ((response.ErrorCode == 0) & hasAdditionalPropertyCheck)
            {
                if (additionalPropertyCheckText.Length > 16)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additionalPropertyCheckText too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasFieldReceiver)
            {
                if (receiver.Length > 256)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiver too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasFieldReceiverInn)
            {
                if (receiverInn.Length > 12)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiverInn too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasAdditionalUserProperty)
            {
                if (additionalUserPropertyName.Length > 64)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Name too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasAdditionalUserProperty)
            {
                if (additionalUserPropertyValue.Length > 256)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Value too long"
                    };
                }
            }

            if (response.ErrorCode == 0)
            {
                // b1 is built exactly as in the base overload, including the handling of unlisted
                // RoundingEnum values.
                BitArray b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });

                switch (additionalRounding)
                {
                    case RoundingEnum.NoRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });
                        break;
                    case RoundingEnum.CashlessRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, false, false });
                        break;
                    case RoundingEnum.AdvanceRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, true, false });
                        break;
                    case RoundingEnum.CreditRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, true, false });
                        break;
                    case RoundingEnum.OtherRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, true });
                        break;
                }

                // Position 2 is only a flag and adds no payload bytes. Position 3 also controls
                // whether automatNumber is appended below.
                BitArray b2 = new BitArray(new Boolean[] { hasAddresOfPayment, hasPlaceOfPayment, operationBetweenOrganizations, automatMode, false, false, false, false });

                // As in the base overload, FieldReset runs before the shared tmpData is filled.
                FieldReset();

                Byte[] operatorPasswordToSend = FormatOperatorPassword(operatorPassword);


                tmpData.AddRange(operatorPasswordToSend);
                tmpData.Add(ConvertToByte(b1));
                tmpData.Add(ConvertToByte(b2));

                tmpLongValue = amountPaymentCash;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCashless;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentAdvance;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCredit;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentOther;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                if (hasAdditionalPropertyCheck)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalPropertyCheckText));
                }
                if (hasFieldReceiver)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiver));
                }
                if (hasFieldReceiverInn)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiverInn));
                }
                if (hasAdditionalUserProperty)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyName));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyValue));
                }
                if (hasAddresOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addresOfPayment));
                }
                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }
                // automatNumber goes last, after placeOfPayment, matching the order of its flag at
                // b2 position 3.
                if (automatMode)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(automatNumber));
                }

                BeldaZaRequestMessage request = new BeldaZaRequestMessage(BeldaZaConst.SCMD_CHECK_CLOSING) { Data = tmpData.ToArray() };
                // Failures are rebuilt into a code-and-description response below, as in the base
                // overload.
                response = SendCommandToPrinter(operatorPasswordToSend, request) as APICheckClosingResponse;
            }

            if (response.ErrorCode != 0)
            {
                response = new APICheckClosingResponse(response.ErrorCode) { ErrorDescription = response.ErrorDescription };
            }
            return response;
        }

        /// <summary>
        /// Adds kopecsRounding at b2 position 4 on top of the second overload. When that flag is
        /// true, kopecsRoundingSum is sent as a single byte at the very end of the payload. Every
        /// other step matches the second overload.
        /// </summary>
        public APICheckClosingResponse CheckClosing(String operatorPassword, Int64 amountPaymentCash, Boolean cashRounding, Int64 amountPaymentCashless, Int64 amountPaymentAdvance, Int64 amountPaymentCredit, Int64 amountPaymentOther, RoundingEnum additionalRounding, Boolean kopecsRounding, Int32 kopecsRoundingSum, Boolean hasAdditionalPropertyCheck, String additionalPropertyCheckText, Boolean hasFieldReceiver, String receiver, Boolean hasFieldReceiverInn, String receiverInn, Boolean hasAdditionalUserProperty, String additionalUserPropertyName, String additionalUserPropertyValue, Boolean hasAddresOfPayment, String addresOfPayment, Boolean hasPlaceOfPayment, String placeOfPayment, Boolean operationBetweenOrganizations, Boolean automatMode, String automatNumber)
        {
            // The password check comes first here as well; its error code skips validation and
            // sending.
            APICheckClosingResponse response = new APICheckClosingResponse(CheckOperatorPassword(operatorPassword));

            if ((response.ErrorCode == 0) & hasAdditionalPropertyCheck)
            {
                if (additionalPropertyCheckText.Length > 16)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additionalPropertyCheckText too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasFieldReceiver)
            {
                if (receiver.Length > 256)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiver too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasFieldReceiverInn)
            {
                if (receiverInn.Length > 12)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiverInn too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasAdditionalUserProperty)
            {
                if (additionalUserPropertyName.Length > 64)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Name too long"
                    };
                }
            }

            if ((response.ErrorCode == 0) & hasAdditionalUserProperty)
            {
                if (additionalUserPropertyValue.Length > 256)
                {
                    response = new APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Value too long"
                    };
                }
            }

            if (response.ErrorCode == 0)
            {

                // b1 is identical to the other overloads, so the same rounding code occupies
                // positions 5 to 7.
                BitArray b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });

                switch (additionalRounding)
                {
                    case RoundingEnum.NoRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });
                        break;
                    case RoundingEnum.CashlessRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, false, false });
                        break;
                    case RoundingEnum.AdvanceRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, true, false });
                        break;
                    case RoundingEnum.CreditRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, true, false });
                        break;
                    case RoundingEnum.OtherRounding:
                        b1 = new BitArray(new Boolean[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, true });
                        break;
                }

                // b2 now uses positions 0 to 4, and positions 5 to 7 stay false. For example,
                // address present, no place, no inter-organisation flag, automatMode and
                // kopecsRounding on gives the sequence true, false, false, true, true, false,
                // false, false.
                BitArray b2 = new BitArray(new Boolean[] { hasAddresOfPayment, hasPlaceOfPayment, operationBetweenOrganizations, automatMode, kopecsRounding, false, false, false });

                // FieldReset again precedes every write to tmpData and tmpLongValue.
                FieldReset();

                Byte[] operatorPasswordToSend = FormatOperatorPassword(operatorPassword);


                tmpData.AddRange(operatorPasswordToSend);
                tmpData.Add(ConvertToByte(b1));
                tmpData.Add(ConvertToByte(b2));

                tmpLongValue = amountPaymentCash;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCashless;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentAdvance;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCredit;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentOther;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                if (hasAdditionalPropertyCheck)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalPropertyCheckText));
                }
                if (hasFieldReceiver)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiver));
                }
                if (hasFieldReceiverInn)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiverInn));
                }
                if (hasAdditionalUserProperty)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyName));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyValue));
                }
                if (hasAddresOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addresOfPayment));
                }
                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }
                // automatNumber, when present, still comes right after placeOfPayment and before
                // the rounding sum.
                if (automatMode)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(automatNumber));
                }

                // This is the only field outside the string section. It is added only when
                // kopecsRounding is true, after every length-prefixed string.
                if (kopecsRounding)
                {
                    // kopecsRoundingSum is an Int32, but ConvertIntToByteArray is asked for
                    // exactly 1 byte. The payload grows by one byte whatever the value.
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(kopecsRoundingSum, 1));
                }

                BeldaZaRequestMessage request = new BeldaZaRequestMessage(BeldaZaConst.SCMD_CHECK_CLOSING) { Data = tmpData.ToArray() };
                // The password bytes go both into the payload and to SendCommandToPrinter, as in
                // the other overloads.
                response = SendCommandToPrinter(operatorPasswordToSend, request) as APICheckClosingResponse;
            }

            // The failure response is rebuilt the same way as in the other overloads, so every
            // overload returns the same shape of object on failure.
            if (response.ErrorCode != 0)
            {
                response = new APICheckClosingResponse(response.ErrorCode) { ErrorDescription = response.ErrorDescription };
            }
            return response;
        }
    }
}
