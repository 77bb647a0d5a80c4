namespace SolviZa.LemonCore
{
using System;
using System.Collections.Generic;

/// <summary>
/// Saved record of one headset session: protocol, date and one training mean per filter, stored
/// under the listed field names.
/// </summary>
internal class CSingleSessionData: CFileData
{
   private int _ProtocolId;
   private DateTime _Date;
   private List<double> _FilterTrainingMeans = new List<double>();

   public TEegProtocolId ProtocolId
   {
      get { return (TEegProtocolId)this._ProtocolId; }
   } // End of ProtocolId.

   public DateTime Date
   {
      get { return this._Date;  }
   } // End of Date.

   public IEnumerable<double> FilterTrainingMeans
   {
      get { return this._FilterTrainingMeans; }
   } // End of FilterTrainingMeans.

   /// <summary>
   /// Only one file version exists; reading any other version throws in Baptize.
   /// </summary>
   private enum TVersion
   {
      Ver_1000 = 1000,

      Latest = Ver_1000
   } // End of TVersion.

   /// <summary>
   /// The name array lists the fields written to file; renaming a field needs this list changed
   /// too.
   /// </summary>
   public CSingleSessionData()
      : base((int)CSingleSessionData.TVersion.Latest, new string[] { "_ProtocolId", "_Date", "_FilterTrainingMeans" })
   {
   } // End of Constructor.

   public CSingleSessionData(TEegProtocolId protocolId_, DateTime date_, IEnumerable<double> filterTrainingMeans_)
      : this()
   {
      this._ProtocolId = (int)protocolId_;
      this._Date = date_;
      this._FilterTrainingMeans.AddRange(filterTrainingMeans_);
   } // End of constructor.

   public override bool AnyMemberBaptized()
   {
      return this.Baptized;
   } // End of AnyMemberBaptized.

   protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
   {
      throw new Exception("Unexpected Settings version " + dirtyVersion);
   } // End of Baptize
} // End of CSingleSessionData class.
} // End of namespace.
