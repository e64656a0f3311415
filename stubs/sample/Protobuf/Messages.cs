// Stand-in for the game's protocol messages, carried by the message_protobuf bundle.
public class LoginRequest
{
	public string userID;
	public string sign;
}
