		
/*
 * Numbers the file data kinds from 5000 upward, so GameData is 5006.
 */
namespace SolviZa.LemonCore
{
	internal enum TFileData
	{
		AssessmentData = 5000,
		FilterAssessmentData,
        ProtocolAssessmentData,
		PlayerSessionData,
        SingleSessionData,
        AttentionData,
        GameData,
	}
}
