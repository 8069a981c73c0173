namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// The twelve modes come in three groups by value: 0 to 2 for text, 3 to 5 for binary, 6 to 8
    /// for text update and 9 to 11 for binary update. Within each group the order is read, write,
    /// append. Value mod 3 gives the operation: 0 is read, 1 is write and 2 is append.
    /// </summary>
    public enum FileOpenModeEnum
    {

        // Open file for reading. If the file does not exist or cannot be found, 
        // the Open method call fails.
        Reading = 0,

        // Create file for writing. If a file with that name already exists, 
        // it is overwritten.
        Writing = 1,

        // Open file for output at the end of the file. If the file does not exist, 
        // it is created.
        Appends = 2,

        // Open file in binary (non-text) mode for reading. If the file does not exist or cannot be found, 
        // the Open method call fails.
        ReadingBinary = 3,

        // Create file in binary (non-text) mode for writing. If a file with that name already exists, it is overwritten.
        WritingBinary = 4,

        // Open file in binary (non-text) mode for output at the end of the file. If the file does not exist, it is created.
        AppendsBinary = 5,

        // Open file for reading and writing. If it does not exist, it is not created and the Open method call fails.
        ReadingUpdate = 6,

        // Create file for reading and writing. If a file with that name already exists, it is overwritten.
        WritingUpdate = 7,

        //Open file for reading and appending. If file does not exist it is created.
        AppendsUpdate = 8,

        //Open file in binary (non-text) mode for reading and writing. If it does not exist it is not created 
        //the Open method call fails.
        ReadingBinaryUpdate = 9,

        //Create file in binary (non-text) mode for reading and writing. If a file with that name already exists, it is overwritten.
        WritingBinaryUpdate = 10,

        //Open file in binary (non-text) mode for reading and appending. If file does not exist it is created.
        AppendsBinaryUpdate = 11,
    }
    // Configurazione nome file
    public enum FilenameConfigurationEnum
    {

        // Document             - Document
        // Type_Document        - Type_Document
        // Session_Document     - Session_Document
        // Session_Type_Document- Session_Type_Document

        Document = 0,
        Type_Document = 1,
        Session_Document = 2,
        Session_Type_Document = 3,
    }
    // Tipi di estensioni
    public enum FilenameExtensionEnum
    {

        // .txt
        TXT = 0,
    }
}
