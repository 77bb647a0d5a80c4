namespace SolviZa.LemonCore
{
using System;
using System.Collections.Generic;

/// <summary>
/// Saved assessment for one protocol, with per-filter results nested inside.
/// </summary>
internal class CProtocolAssessmentData : CFileData
{
   private int _ProtocolId;
   private DateTime _Date;
   private List<CFilterAssessmentData> _FilterData = new List<CFilterAssessmentData>();

   public TEegProtocolId ProtocolId
   {
      get { return (TEegProtocolId)this._ProtocolId; }
   } // End of ProtocolId.

   public DateTime Date
   {
      get { return this._Date; }
   } // End of Date.

   public IEnumerable<CFilterAssessmentData> FilterData
   {
      get { return this._FilterData; }
   } // End of FilterData.

   private enum TVersion
   {
      Ver_1000 = 1000,

      Latest = Ver_1000
   } // End of TVersion.

   /// <summary>
   /// The strings must match the private field names that are saved to file.
   /// </summary>
   public CProtocolAssessmentData()
      : base((int)TVersion.Latest, new string[] { "_ProtocolId", "_Date", "_FilterData" })
   {
   } // End of Constructor.

   public CProtocolAssessmentData(TEegProtocolId protocolId_, DateTime date_, IEnumerable<CFilterAssessmentData> filterData_)
      : this()
   {
      this._ProtocolId = (int)protocolId_;
      this._Date = date_;
      this._FilterData.AddRange(filterData_);
   } // End of constructor.

   /// <summary>
   /// Reports true if any nested filter record was baptized, as well as this record itself.
   /// </summary>
   public override bool AnyMemberBaptized()
   {
      foreach (CFilterAssessmentData data in this.FilterData)
      {
         if (data.AnyMemberBaptized() == true)
         {
            return true;
         } // End of if statement.
      } // End of foreach loop.

      return this.Baptized;
   } // End of AnyMemberBaptized.

   /// <summary>
   /// Only version 1000 exists, so any older file version is an error.
   /// </summary>
   protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
   {
      throw new Exception("Unexpected Settings version " + dirtyVersion);
   } // End of Baptize
} // End of CProtocolAssessmentData class.
} // End of namespace.
