namespace obritia.be.Mk5LibCom
{
	/// <summary>
	/// Commands are numbered from 1, so zero is not a valid command.
	/// </summary>
	public enum eMk5Cmd
	{
		Reset = 1	// Restart software
		, MakeOp = 2	// To Operative
		, MakeInOp = 3	// To Inoperative 
		, NormalTestSeq = 4	
		, SpecialTestSeq = 5	
		, StopTestSequence = 6	
		, MakePreOp = 7	// To Preoperative
		, QuitPreOp = 8	// To Inoperative
		, StartOutputTest = 9	
	}
}
