/*
 * Message kind with type code 1 whose body is a single left-aligned text block built from one
 * localized resource; if the lookup throws, the error is logged and the block is still built.
 */
using LibLOCA;
using LibMETIER.Messagerie;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

public class MessageEmailType1 : HeritageMessageEmail, IMessageInformationEquipe
{
    public const int Type = 1;

    public MessageEmailType1(MessageEmail mess)
        : base(mess)
    {
    }

    public override GameObject GetContenuEmail(MessagingScript control)
    {
        // Stays empty when the lookup throws, so GetDefaultTextBlock is reached on every path.
        string saveTemp = string.Empty;
        try
        {
            saveTemp = Localisation.GetStringFromResources("MESSAGE_1_0");
        }
        catch (System.Exception Exp)
        {
            Monitoring.Exception(Exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return GetDefaultTextBlock(saveTemp, null, TextAlignmentOptions.Left);
    }
}
