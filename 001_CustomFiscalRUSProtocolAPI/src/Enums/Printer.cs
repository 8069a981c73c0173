using RJCP.IO.Ports;

namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    // Поворот шрифта при отрисовке картинки
    public enum TextRotation
    {
        // TextRotation.Rotation0
        // TextRotation.Rotation90
        // TextRotation.Rotation180
        // TextRotation.Rotation270
        //
        // Повернутый на 0  градусов шрифт
        Rotation0 = 0,
        // Повернутый на 90 градусов шрифт
        Rotation90 = 1,
        // Повернутый на 180 градусов шрифт
        Rotation180 = 2,
        // Повернутый на 270 градусов шрифт
        Rotation270 = 3,

    }
    // Форма шрифта при отрисовке картинки
    public enum TextStyle
    {
        // TextStyle.Size01
        // TextStyle.Size02
        // TextStyle.Size03
        // TextStyle.Size04
        // TextStyle.Size05
        // TextStyle.Bold
        // TextStyle.NoBold
        // TextStyle.Italic
        // TextStyle.NoItalic
        // 
        // Шрифт 01
        Size01 = 1,
        // Шрифт 02
        Size02 = 2,
        // Шрифт 03
        Size03 = 3,
        // Шрифт 04
        Size04 = 4,
        // Шрифт 05
        Size05 = 5,
        // не жирный
        NoBold = 11,
        // Жирный шрифт
        Bold = 10,
        // не курсив
        NoItalic = 13,
        // Курсив
        Italic = 12,
    }
    // Размер шрифта при отрисовке картинки
    public enum TextScale
    {
        // TextScale.Scale1
        // TextScale.Scale2
        // TextScale.Scale3
        // TextScale.Scale4
        // TextScale.Scale5
        // 
        // В 1 раз
        // В 2 раза
        // В 3 раза
        // В 4 раза
        // В 5 раз
        Scale1 = 1,
        Scale2 = 2,
        Scale3 = 3,
        Scale4 = 4,
        Scale5 = 5,
        Scale6 = 6,
        Scale7 = 7,
        Scale8 = 8,
    }

    // Форма шрифта
    public enum FontTypeEnum
    {
        // FontTypeEnum.Auto
        // FontTypeEnum.Font1
        // FontTypeEnum.Font2
        // FontTypeEnum.Font3
        // FontTypeEnum.Font4
        // FontTypeEnum.Font5
        //
        // Автоматический определятель размера шрифта
        Auto = 0,
        // Шрифт 1
        Font1 = 1,
        // Шрифт 2
        Font2 = 2,
        // Шрифт 3
        Font3 = 3,
        // Шрифт 4
        Font4 = 4,
        // Шрифт 5
        Font5 = 5,
    }
    // Стиль шрифта
    public enum FontStyleEnum
    {
        // FontStyleEnum.Bold
        // FontStyleEnum.NoBold
        // FontStyleEnum.Italic
        // FontStyleEnum.NoItalic
        //
        // Полужирный шрифт
        Bold = 10,
        // Не жирный шрифт
        NoBold = 11,
        // Курсив
        Italic = 12,
        // Не курсив
        NoItalic = 13
    }
    // Устанавливает размер шрифта при печати.   
    public enum FontSizeEnum
    {
        // FontSizeEnum.Size01
        // FontSizeEnum.Size02
        // FontSizeEnum.Size03
        // FontSizeEnum.Size04
        // FontSizeEnum.Size05
        // FontSizeEnum.DefaultSize
        //
        // Размер шрифта 01
        Size01 = 1,
        // Размер шрифта 02
        Size02 = 2,
        // Размер шрифта 03
        Size03 = 3,
        // Размер шрифта 04
        Size04 = 4,
        // Размер шрифта 05
        Size05 = 5,
        // Размер по умолчанию
        DefaultSize = 0,
    }
    // Segnalazione della mancanza di carta
    public enum PaperMissingEnum
    {
        NoAnswerAtAll = 0,
        AtEndOfOperation = 1,
        OnlyPaperMissing = 2,
        CyclePaperMissing = 3,
    }
}
