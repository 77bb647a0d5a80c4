		
/*
 * Declares protocol identifiers, with CalmAwareness as the only value.
 */
namespace SolviZa.LemonCore
{
	enum TEegProtocolId
	{
		CalmAwareness,
	}
}
