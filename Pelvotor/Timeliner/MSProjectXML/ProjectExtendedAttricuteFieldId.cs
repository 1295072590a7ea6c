/*
 * Holds two enums that use the same large numeric identifiers. Each XMLExAttribute member has the
 * same value as one ProjectExtendedAttricuteFieldId member, so casting through int converts a
 * named attribute to its field. For example, User1 is 188743740, which casts to Text4.
 */
namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    internal enum ProjectExtendedAttricuteFieldId
    {
        /// <summary>
        /// The values are not evenly spaced. Text1 to Text6 step by 3, Text6 to Text10 step by 1,
        /// and Text11 jumps to 188743997.
        /// </summary>
        Text1 = 188743731, 
        Text2 = 188743734, 
        Text3 = 188743737, 
        Text4 = 188743740, 
        Text5 = 188743743, 
        Text6 = 188743746, 
        Text7 = 188743747, 
        Text8 = 188743748, 
        Text9 = 188743749, 
        Text10 = 188743750, 
        Text11 = 188743997, 
        Text12 = 188743998, 
        Text13 = 188743999, 
        Text14 = 188744000, 
        Text15 = 188744001, 
        Text16 = 188744002, 
        Text17 = 188744003, 
        Text18 = 188744004, 
        Text19 = 188744005, 
        Text20 = 188744006, 
        Text21 = 188744007, 
        Text22 = 188744008, 
        Text23 = 188744009, 
        Text24 = 188744010, 
        Text25 = 188744011, 
        Text26 = 188744012, 
        Text27 = 188744013, 
        Text28 = 188744014, 
        Text29 = 188744015, 
        Text30 = 188744016,
        Cost1 = 188743786,
        Cost2 = 188743787,
        Cost3 = 188743788,
        /// <summary>
        /// Cost4 jumps to 188743938 from Cost3 at 188743788.
        /// </summary>
        Cost4 = 188743938,
        Cost5 = 188743939,
    }

    /// <summary>
    /// The ten User members follow Synchronization_ID, Display_ID and Task_Type, matching Text1
    /// through Text13; Text14 to Text30 have no counterpart here. The five cost members match Cost1
    /// through Cost5.
    /// </summary>
    internal enum XMLExAttribute
    {
        Synchronization_ID = 188743731,
        Display_ID = 188743734,
        Task_Type = 188743737,
        User1 = 188743740, 
        User2 = 188743743, 
        User3 = 188743746, 
        User4 = 188743747, 
        User5 = 188743748, 
        User6 = 188743749, 
        User7 = 188743750, 
        User8 = 188743997, 
        User9 = 188743998, 
        User10 = 188743999, 
        TotalCost = 188743786,
        MaterialCost = 188743787,
        LabourCost = 188743788,
        EquipmentCost = 188743938,
        SubContractorCost = 188743939, 
    }
}
