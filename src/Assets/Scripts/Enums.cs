// The game's enums and delegates.

public enum Who { Top, Bottom }

public enum Ruling { In, Out }

public enum NetState { Normal, Approaching, Retracted }

// Order matters: Intercept.MakeInterceptsArray indexes by (IT)i for i = 0..10.
public enum IT { NetCross, Bounce1, Bounce2, Apex1, Apex2, BaseLine, Fraction30PercentIn, Fraction70PercentIn, Closest, ClosestLegal, AfterLobReceived }

public enum ShotType { Regular, Lob, Smash, LineDrive, NetBall }

public enum CourtX { Left, Center, Right, ServeLeft, ServeRight }

public enum CourtDepth { Deep, Serve, Short }

// Love is 0: Persist reads points back from an int that is 0 when unset.
public enum Points { Love, Score15, Score30, Score40, Ad, Win }

public enum GameStage { RegularGame, TieBreaker, MatchOver }

public enum FlyInState { NotStarted, Starting, Flying, Done }

public enum MultiplayerState { NotInMatch, WaitingToReceiveRemoteHit, ReceivedHit, ReceivedMiss }

public delegate void Thunk();

public delegate float FuncInt2Float(int level);
