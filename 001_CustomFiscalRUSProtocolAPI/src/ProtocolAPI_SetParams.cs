/*
 * Reads and writes groups of printer settings ("parameter families") as raw byte blocks and maps
 * them to and from typed API objects. The getters ask GetParamValue or GetParamRowValue for a
 * family (and row), check that the reply succeeded and is long enough, and then decode fields at
 * fixed byte offsets. The setters check their arguments in sequence, pack the bytes in a fixed
 * order, and pass them to SetParamValue or SetParamRowValue. Those two helpers check the operator
 * password, build the request in the shared tmpData buffer and send it with SendCommandToPrinter.
 * A bad argument gives E_INVALID_VALUE, a reply that is too short gives a protocol error, and a
 * device error is passed back with its own code and description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;


namespace Custom.Fiscal.RUSProtocolAPI {
  public partial class ProtocolAPI {
    /// <summary>
    /// Decodes the WiFi family from one 91-byte block laid out as: enabled flag at 0, SSID at 1 to
    /// 32, security type at 33, password at 34 to 65, DHCP flag at 66, four 4-byte IPv4 fields from
    /// 67 to 82, port at 83 to 84 and MAC at 85 to 90.
    /// </summary>
    public APIGetWiFiConfigurationResponse GetWifiConfiguration(string operatorPassword) {
      APIGetWiFiConfigurationResponse result;
      var baseResult = GetParamValue(operatorPassword, GlobalConst.FAMILY_WIFI_PARAMS);
      if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS) {
        // The last byte read is the MAC's sixth byte at index 90, so 91 bytes is the smallest
        // reply that can be decoded without going out of range.
        if (baseResult.Value != null && baseResult.Value.Length >= 91) {
          result = new APIGetWiFiConfigurationResponse(GlobalConst.E_SUCCESS);
          // Any nonzero byte counts as enabled, not just 1.
          result.WiFiEnabled = (baseResult.Value[0] > 0);
          // Text fields have a fixed width of 32 bytes and are converted through the printer code
          // page helper, so the string may carry whatever padding the device stored.
          result.SSID = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(1).Take(32).ToArray());
          // A C# enum cast does not validate, so a byte with no matching SecurityTypeEnum member
          // still comes through as its raw number.
          result.SecurityType = (Enums.SecurityTypeEnum)Convert.ToInt16(baseResult.Value[33]);
          result.Password = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(34).Take(32).ToArray());
          result.DHCPEnabled = (baseResult.Value[66] > 0);
          result.IPAddress = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt16(baseResult.Value[67]), Convert.ToInt16(baseResult.Value[68]), Convert.ToInt16(baseResult.Value[69]), Convert.ToInt16(baseResult.Value[70]));
          result.NetMask = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt16(baseResult.Value[71]), Convert.ToInt16(baseResult.Value[72]), Convert.ToInt16(baseResult.Value[73]), Convert.ToInt16(baseResult.Value[74]));
          result.Gateway = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt16(baseResult.Value[75]), Convert.ToInt16(baseResult.Value[76]), Convert.ToInt16(baseResult.Value[77]), Convert.ToInt16(baseResult.Value[78]));
          result.DNS = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt16(baseResult.Value[79]), Convert.ToInt16(baseResult.Value[80]), Convert.ToInt16(baseResult.Value[81]), Convert.ToInt16(baseResult.Value[82]));
          // BitConverter reads the two bytes in the host's byte order, so on a little-endian
          // machine bytes 0x50,0x00 give port 80.
          result.Port = BitConverter.ToInt16(baseResult.Value.Skip(83).Take(2).ToArray(), 0);
          // Builds the MAC as six upper-case hex pairs with a colon after every pair except the
          // last, e.g. 00,1A,2B,3C,4D,5E becomes "00:1A:2B:3C:4D:5E".
          for (int i = 0; i < 6; i++) {
            result.MACAddress += baseResult.Value[85 + i].ToString("X2");
            if (i < 5) {
              result.MACAddress += ":";
            }
          }
        } else {
          return new APIGetWiFiConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
        }
      } else {
        return new APIGetWiFiConfigurationResponse(baseResult.ErrorCode) { ErrorDescription = baseResult.ErrorDescription };
      }
      return result;
    }
    /// <summary>
    /// Reads the USB family and takes its first four bytes as a host-order Int32, which is cast
    /// straight to UsbProfileEnum.
    /// </summary>
    public APIGetUSBProfileConfigurationResponse GetUSBProfileConfiguration(string operatorPassword) {
      APIGetUSBProfileConfigurationResponse result;
      var baseResult = GetParamValue(operatorPassword, GlobalConst.FAMILY_USB_PARAMS);
      if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS) {
        if (baseResult.Value != null && baseResult.Value.Length >= 5) {
          result = new APIGetUSBProfileConfigurationResponse(GlobalConst.E_SUCCESS);
          result.Profile = (Enums.UsbProfileEnum)BitConverter.ToInt32(baseResult.Value.Skip(0).Take(4).ToArray(), 0);
        } else {
          return new APIGetUSBProfileConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
        }
      } else {
        return new APIGetUSBProfileConfigurationResponse(baseResult.ErrorCode) { ErrorDescription = baseResult.ErrorDescription };
      }
      return result;
    }

    /// <summary>
    /// Fetches one row of the department table. Rows 0 to 16 are accepted, so 17 rows in total. The
    /// row is decoded from a 71-byte block: 30-byte description, 8-byte price, six one-byte
    /// settings at 38 to 43, 8-byte min and max amounts at 44 and 52, two bytes at 60 and 61, an
    /// 8-byte second price at 62 and the group byte at 70.
    /// </summary>
    public APIGetDepartmentTableRowResponse GetDepartmentTableRow(string operatorPassword, int rowIndex) {
      APIGetDepartmentTableRowResponse result = new APIGetDepartmentTableRowResponse(GlobalConst.E_SUCCESS);
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        // A row outside the range stops the call here, before any command is sent to the printer.
        if (rowIndex < 0 || rowIndex > 16) {
          result = new APIGetDepartmentTableRowResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "rowIndex out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        var baseResult = GetParamRowValue(operatorPassword, GlobalConst.FAMILY_TABLE_DEPARTMENT, rowIndex);
        // A device error, a null value and a short block all end in the same "Response malformed"
        // protocol error, so the device's own error code is not returned here.
        if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS && baseResult.Value != null && baseResult.Value.Length >= 71) {
          APIDepartment dep = new APIDepartment();
          dep.Description = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(0).Take(30).ToArray());
          // The 64-bit amounts are raw integers in host byte order, and no scaling is applied to
          // them here.
          dep.Price = BitConverter.ToInt64(baseResult.Value.Skip(30).Take(8).ToArray(), 0);
          dep.VatCode = Convert.ToInt16(baseResult.Value[38]);
          dep.SingleItemReceipt = Convert.ToInt16(baseResult.Value[39]);
          dep.WriteOffsOperatorType = Convert.ToInt16(baseResult.Value[40]);
          dep.VoidOperatorType = Convert.ToInt16(baseResult.Value[41]);
          dep.DiscMarkupOperatorType = Convert.ToInt16(baseResult.Value[42]);
          dep.DepartmentOperatorType = Convert.ToInt16(baseResult.Value[43]);
          dep.MinAmount = BitConverter.ToInt64(baseResult.Value.Skip(44).Take(8).ToArray(), 0);
          dep.MaxAmount = BitConverter.ToInt64(baseResult.Value.Skip(52).Take(8).ToArray(), 0);
          dep.DiscMarkupMode = Convert.ToInt16(baseResult.Value[60]);
          dep.Macro = Convert.ToInt16(baseResult.Value[61]);
          dep.Price1 = BitConverter.ToInt64(baseResult.Value.Skip(62).Take(8).ToArray(), 0);
          dep.DepartmentGroup = Convert.ToInt16(baseResult.Value[70]);
          result.Item = dep;
          // The operator code comes from the reply and not from the password the caller passed in.
          result.OperatorCode = baseResult.OperatorCode;
        } else {
          result = new APIGetDepartmentTableRowResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
        }
      }
      return result;
    }
    /// <summary>
    /// Fetches operator rows 0 to 30. Each row decodes a 96-byte block: code byte, 2-byte password,
    /// 64-byte description at 3, 12-byte TinCashier at 67, then seventeen one-byte permission and
    /// mode values from 79 to 95.
    /// </summary>
    public APIGetOperatorTableRowResponse GetOperatorTableRow(string operatorPassword, int rowIndex) {
      APIGetOperatorTableRowResponse result = new APIGetOperatorTableRowResponse(GlobalConst.E_SUCCESS);
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (rowIndex < 0 || rowIndex > 30) {
          result = new APIGetOperatorTableRowResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "rowIndex out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        var baseResult = GetParamRowValue(operatorPassword, GlobalConst.FAMILY_TABLE_OPERATOR, rowIndex);
        if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS && baseResult.Value != null && baseResult.Value.Length >= 96) {
          APIOperator oper = new APIOperator();
          oper.Code = Convert.ToInt16(baseResult.Value[0]);
          // The password is a signed 16-bit value read in host byte order, not text.
          oper.Password = BitConverter.ToInt16(baseResult.Value.Skip(1).Take(2).ToArray(), 0);
          oper.Description = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(3).Take(64).ToArray());
          oper.TinCashier = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(67).Take(12).ToArray());
          oper.Temporary = Convert.ToInt16(baseResult.Value[79]);
          oper.Program = Convert.ToInt16(baseResult.Value[80]);
          oper.ProgrammingMode = Convert.ToInt16(baseResult.Value[81]);
          oper.ZerosettingMode = Convert.ToInt16(baseResult.Value[82]);
          oper.ReadingMode = Convert.ToInt16(baseResult.Value[83]);
          oper.RegisteringMode = Convert.ToInt16(baseResult.Value[84]);
          oper.Refunds = Convert.ToInt16(baseResult.Value[85]);
          oper.WriteOffs = Convert.ToInt16(baseResult.Value[86]);
          oper.Payment = Convert.ToInt16(baseResult.Value[87]);
          oper.DiscMarkup = Convert.ToInt16(baseResult.Value[88]);
          oper.Department = Convert.ToInt16(baseResult.Value[89]);
          oper.SubtotalDiscMarkup = Convert.ToInt16(baseResult.Value[90]);
          oper.Void = Convert.ToInt16(baseResult.Value[91]);
          oper.OperatorZeroset = Convert.ToInt16(baseResult.Value[92]);
          oper.OperatorReport = Convert.ToInt16(baseResult.Value[93]);
          oper.FiscalZerosetting = Convert.ToInt16(baseResult.Value[94]);
          oper.Macro = Convert.ToInt16(baseResult.Value[95]);
          result.Item = oper;
          result.OperatorCode = baseResult.OperatorCode;
        } else {
          // This returns the error directly instead of assigning it to result, which has the same
          // effect because nothing else runs after it.
          return new APIGetOperatorTableRowResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
        }
      }
      return result;
    }
    /// <summary>
    /// Payment rows 0 to 7 (eight rows) in the older 54-byte layout: enabled byte, 30-byte
    /// description, seven flag bytes at 31 to 37, then 8-byte MaxAmount at 38 and 8-byte Amount at
    /// 46.
    /// </summary>
    public APIGetPaymentTableRowResponse GetPaymenytTableRow(string operatorPassword, int rowIndex) {
      APIGetPaymentTableRowResponse result = new APIGetPaymentTableRowResponse(GlobalConst.E_SUCCESS);
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (rowIndex < 0 || rowIndex > 7) {
          result = new APIGetPaymentTableRowResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "rowIndex out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        var baseResult = GetParamRowValue(operatorPassword, GlobalConst.FAMILY_TABLE_PAYMENT, rowIndex);
        if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS && baseResult.Value != null && baseResult.Value.Length >= 54) {
          APIPayment payment = new APIPayment();
          payment.Enabled = Convert.ToInt16(baseResult.Value[0]);
          payment.Description = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(1).Take(30).ToArray());
          payment.NoCash = Convert.ToInt16(baseResult.Value[31]);
          payment.OpenCashDrawer = Convert.ToInt16(baseResult.Value[32]);
          payment.MandatorySubTotal = Convert.ToInt16(baseResult.Value[33]);
          payment.MandatoryAmount = Convert.ToInt16(baseResult.Value[34]);
          payment.ChangeForbidden = Convert.ToInt16(baseResult.Value[35]);
          payment.DrawerOnlyPOS = Convert.ToInt16(baseResult.Value[36]);
          payment.ReservedToOperator = Convert.ToInt16(baseResult.Value[37]);
          payment.MaxAmount = BitConverter.ToInt64(baseResult.Value.Skip(38).Take(8).ToArray(), 0);
          payment.Amount = BitConverter.ToInt64(baseResult.Value.Skip(46).Take(8).ToArray(), 0);
          result.Item = payment;
          result.OperatorCode = baseResult.OperatorCode;
        } else {
          return new APIGetPaymentTableRowResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
        }
      }
      return result;
    }
    /// <summary>
    /// Reads the same payment rows from a different family with a 58-byte layout. The description
    /// is 33 bytes wide, so every later field is moved up by 3, and PaymentIndexRedirection is
    /// added at 57.
    /// </summary>
    public APIGetPaymentTableRowResponse GetPaymenytTableRow_v2(string operatorPassword, int rowIndex) {
      APIGetPaymentTableRowResponse result = new APIGetPaymentTableRowResponse(GlobalConst.E_SUCCESS);
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (rowIndex < 0 || rowIndex > 7) {
          result = new APIGetPaymentTableRowResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "rowIndex out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        var baseResult = GetParamRowValue(operatorPassword, GlobalConst.FAMILY_TABLE_PAYMENT_521, rowIndex);
        if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS && baseResult.Value != null && baseResult.Value.Length >= 58) {
          APIPayment payment = new APIPayment();
          payment.Enabled = Convert.ToInt16(baseResult.Value[0]);
          payment.Description = PrinterCodePages.GarraVio.GetUnicodeStringFromBytes(baseResult.Value.Skip(1).Take(33).ToArray());
          payment.NoCash = Convert.ToInt16(baseResult.Value[34]);
          payment.OpenCashDrawer = Convert.ToInt16(baseResult.Value[35]);
          payment.MandatorySubTotal = Convert.ToInt16(baseResult.Value[36]);
          payment.MandatoryAmount = Convert.ToInt16(baseResult.Value[37]);
          payment.ChangeForbidden = Convert.ToInt16(baseResult.Value[38]);
          payment.DrawerOnlyPOS = Convert.ToInt16(baseResult.Value[39]);
          payment.ReservedToOperator = Convert.ToInt16(baseResult.Value[40]);
          payment.MaxAmount = BitConverter.ToInt64(baseResult.Value.Skip(41).Take(8).ToArray(), 0);
          payment.Amount = BitConverter.ToInt64(baseResult.Value.Skip(49).Take(8).ToArray(), 0);
          payment.PaymentIndexRedirection = Convert.ToInt16(baseResult.Value[57]);
          result.Item = payment;
          result.OperatorCode = baseResult.OperatorCode;
        } else {
          // Unlike the other getters, a nonzero device error code and its description are passed
          // through. The literal code 4 with "Response malformed" is used only when the code is
          // zero but the value is null or shorter than 58 bytes.
          return new APIGetPaymentTableRowResponse(baseResult.ErrorCode != 0 ? baseResult.ErrorCode : 4) { ErrorDescription = baseResult.ErrorCode != 0 ? baseResult.ErrorDescription : "Response malformed" };
        }
      }
      return result;
    }
    /// <summary>
    /// Ejector rows 0 to 30. It needs at least 5 bytes but decodes only the first four: ticket
    /// mode, presentation, ejection and direction.
    /// </summary>
    public APIGetEjectorTableRowResponse GetEjectorTableRow(string operatorPassword, int rowIndex) {
      APIGetEjectorTableRowResponse result = new APIGetEjectorTableRowResponse(GlobalConst.E_SUCCESS);
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (rowIndex < 0 || rowIndex > 30) {
          result = new APIGetEjectorTableRowResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "rowIndex out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        var baseResult = GetParamRowValue(operatorPassword, GlobalConst.FAMILY_TABLE_EJECTOR_673, rowIndex);
        if (baseResult != null && baseResult.ErrorCode == GlobalConst.E_SUCCESS && baseResult.Value != null && baseResult.Value.Length >= 5) {
          APIEjector oper = new APIEjector();
          oper.TicketMode = Convert.ToInt16(baseResult.Value[0]);
          oper.Presentation = Convert.ToInt16(baseResult.Value[1]);
          oper.Ejection = Convert.ToInt16(baseResult.Value[2]);
          oper.Direction = Convert.ToInt16(baseResult.Value[3]);

          result.Item = oper;
          result.OperatorCode = baseResult.OperatorCode;
        } else {
          return new APIGetEjectorTableRowResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
        }
      }
      return result;
    }
    /// <summary>
    /// Writes one ejector row as four single bytes, in the same order GetEjectorTableRow reads them
    /// back, so a value read and then written again keeps its layout.
    /// </summary>
    public APIBaseResponse SetEjectorTableRow(string operatorPassword, int rowIndex, APIEjector value) {
      APIBaseResponse result = new APIBaseResponse(GlobalConst.E_SUCCESS);
      // A null value is rejected before the row check, so with both problems the caller sees
      // "value null".
      if (value == null) {
        result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "value null" };
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        // The same rows 0 to 30 that GetEjectorTableRow reads.
        if (rowIndex < 0 || rowIndex > 30) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "rowIndex out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        List<byte> data = new List<byte>();
        // Convert.ToByte throws OverflowException for values outside 0 to 255, so such a field
        // comes back as an exception and not as an error response.
        data.Add(Convert.ToByte(value.TicketMode));
        data.Add(Convert.ToByte(value.Presentation));
        data.Add(Convert.ToByte(value.Ejection));
        data.Add(Convert.ToByte(value.Direction));
        result = SetParamRowValue(operatorPassword, GlobalConst.FAMILY_TABLE_EJECTOR_673, data.ToArray(), rowIndex);
      }
      return result;
    }
    /// <summary>
    /// Sends a whole parameter family. The password is checked first, and the request is built only
    /// when the check succeeds. The payload order is formatted password, 2-byte family id, then the
    /// caller's data.
    /// </summary>
    APIBaseResponse SetParamValue(string operatorPassword, int paramValue, byte[] data) {
      APIBaseResponse response = CheckOperatorPassword(operatorPassword);
      if (response.ErrorCode == GlobalConst.E_SUCCESS) {
        // tmpData is an instance field shared by the request builders, and FieldReset is called
        // before anything is added to it on every call.
        FieldReset();
        // The same formatted password bytes go into the payload and are also passed to
        // SendCommandToPrinter.
        var opPass = FormatOperatorPassword(operatorPassword);
        tmpData.AddRange(opPass);
        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(paramValue, 2));
        tmpData.AddRange(data);
        BeldaZaRequestMessage requestMessage = new BeldaZaRequestMessage(BeldaZaConst.SCMD_SET_PARAM_FAMILY);
        requestMessage.Data = tmpData.ToArray();
        response = SendCommandToPrinter(opPass, requestMessage);
      }
      return response;
    }
    /// <summary>
    /// Same as SetParamValue, but a 2-byte row number is placed between the family id and the data,
    /// and the row-level set command is used.
    /// </summary>
    APIBaseResponse SetParamRowValue(string operatorPassword, int paramValue, byte[] data, int row) {
      APIBaseResponse response = CheckOperatorPassword(operatorPassword);
      if (response.ErrorCode == GlobalConst.E_SUCCESS) {
        FieldReset();
        var opPass = FormatOperatorPassword(operatorPassword);
        tmpData.AddRange(opPass);
        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(paramValue, 2));
        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(row, 2));
        tmpData.AddRange(data);
        BeldaZaRequestMessage requestMessage = new BeldaZaRequestMessage(BeldaZaConst.SCMD_SET_PARAM_FAMILY_ROW);
        requestMessage.Data = tmpData.ToArray();
        response = SendCommandToPrinter(opPass, requestMessage);
      }
      return response;
    }
    /// <summary>
    /// Needs exactly eight VAT entries, each packed as 2 bytes, so the family payload is always 16
    /// bytes long.
    /// </summary>
    public APIBaseResponse SetVATTable(string operatorPassword, int[] items) {
      var result = new APIBaseResponse(GlobalConst.E_SUCCESS);
      if (items == null || items.Length != 8) {
        result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "items null or out of bound" };
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        List<byte> data = new List<byte>();
        for (int i = 0; i < items.Length; i++) {
          data.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(items[i], 2));
        }
        result = SetParamValue(operatorPassword, GlobalConst.FAMILY_VAT_TABLE, data.ToArray());
      }
      return result;
    }
    /// <summary>
    /// Checks every argument in turn, and each later check runs only if all earlier ones passed, so
    /// the caller sees only the first failure. The 9-byte payload is energy, speed, line feed,
    /// compression, a 4-byte ticketFormat, then the cutter flag.
    /// </summary>
    public APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, UInt32 ticketFormat, int cutterEnabled) {
      var result = new APIBaseResponse(GlobalConst.E_SUCCESS);
      if (printEnergy < 0 || printEnergy > 12) {
        result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        // Speed must be exactly 55, 70 or 100, not a range. For example 70 is sent as the single
        // byte 0x46.
        if (printSpeed != 55 && printSpeed != 70 && printSpeed != 100) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (bottomLineFeed < 0 || bottomLineFeed > 20) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (interlineCompression < 0 || interlineCompression > 2) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        // The cutter flag only accepts 0 or 1.
        if (cutterEnabled < 0 || cutterEnabled > 1) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cutterEnabled out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        List<byte> data = new List<byte>();
        data.Add(Convert.ToByte(printEnergy));
        data.Add(Convert.ToByte(printSpeed));
        data.Add(Convert.ToByte(bottomLineFeed));
        data.Add(Convert.ToByte(interlineCompression));
        // ticketFormat is unsigned and is not range-checked. It is written as 4 bytes by the
        // protocol parser's own converter, not by BitConverter.
        data.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
        data.Add(Convert.ToByte(cutterEnabled));

        result = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, data.ToArray());
      }
      return result;
    }
    /// <summary>
    /// An overload for the same printer family that drops the cutter byte. After the 4-byte
    /// ticketFormat it appends three enum bytes (directory, filename and extension settings),
    /// giving an 11-byte payload. The first four arguments are checked the same way as in the other
    /// overload.
    /// </summary>
    public APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, UInt32 ticketFormat, Enums.DirectoryConfigurationEnum directoryConfiguration, Enums.FilenameConfigurationEnum filenameConfiguration, Enums.FilenameExtensionEnum filenameExtension) {
      var result = new APIBaseResponse(GlobalConst.E_SUCCESS);
      if (printEnergy < 0 || printEnergy > 12) {
        result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (printSpeed != 55 && printSpeed != 70 && printSpeed != 100) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (bottomLineFeed < 0 || bottomLineFeed > 20) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        if (interlineCompression < 0 || interlineCompression > 2) {
          result = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
        }
      }
      if (result.ErrorCode == GlobalConst.E_SUCCESS) {
        List<byte> data = new List<byte>();
        data.Add(Convert.ToByte(printEnergy));
        data.Add(Convert.ToByte(printSpeed));
        data.Add(Convert.ToByte(bottomLineFeed));
        data.Add(Convert.ToByte(interlineCompression));
        data.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
        // The enum values are not range-checked here. Convert.ToByte turns each one into a byte
        // through its numeric value, and throws if that value does not fit in a byte.
        data.Add(Convert.ToByte(directoryConfiguration));
        data.Add(Convert.ToByte(filenameConfiguration));
        data.Add(Convert.ToByte(filenameExtension));

        result = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, data.ToArray());
      }
      return result;
    }
  }
}
