/*
 * Tests the TMS client calls directly against the sample server: list reads of status points,
 * analog reads, status commands and their error texts, control-script conditions, tag names, the
 * current server, reconnecting, and hardware-key lookups. Each test opens its own connection
 * through Connect and closes it at the end.
 */
using QUANOVAN.Soldario.TmsClient;
using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.TmsClient.Misc;
using QUANOVAN.Soldario.TmsClient.Wraps;
using Xunit;

/// <summary>
/// TmsClient against the tmconn stand-in, which serves tmconn-stub.txt (the sample table).
/// </summary>
public class TmsClientTests
{
    private static TmsConnection Connect()
    {
        // Opens a connection on pipe "TMS" as user "test"; the caller closes it.
        var connection = new TmsConnection { Pipe = "TMS", User = "test" };
        connection.EnsureConnected();
        return connection;
    }

    private static TAdrTm Adr(short ch, short rtu, short point)
    {
        return new TAdrTm { Ch = ch, RTU = rtu, Point = point };
    }

    private static TStatusPoint ReadStatus(int cid, short ch, short rtu, short point)
    {
        var result = new TStatusPoint[1];
        TStatusPoint.Reset(result);
        Tmconn.StatusByList(cid, new[] { Adr(ch, rtu, point) }, result, 0);
        return result[0];
    }

    private static float ReadAnalog(int cid, short ch, short rtu, short point)
    {
        // Reads one analog point and returns it as a float.
        var result = TAnalogPoint.CreateArray(1);
        Tmconn.tmcAnalogByList(cid, 1, new[] { Adr(ch, rtu, point) }, result, 0, 0);
        return result[0].asFloat;
    }

    [Fact]
    public void StatusByList_OverChunkLimit_PutsEachResultAtItsAddress()
    {
        var connection = Connect();
        var addresses = new TAdrTm[400];
        // 400 addresses on channel 50, which the server does not know, with three known points
        // placed at 0, 350 and 399 to check that results land at the right index.
        for (int i = 0; i < addresses.Length; i++) addresses[i] = Adr(50, 1, (short)i);
        addresses[0] = Adr(1, 1, 1);
        addresses[350] = Adr(1, 1, 5);
        addresses[399] = Adr(2, 1, 2);
        var result = new TStatusPoint[400];
        TStatusPoint.Reset(result);

        Tmconn.StatusByList(connection.Cid, addresses, result, 0);

        Assert.Equal(1, result[0].Status);
        Assert.Equal(0, result[0].Flags);
        Assert.Equal(0, result[350].Status);
        Assert.Equal(0, result[350].Flags);
        Assert.Equal((short)TagFlags.UNRELIABLE_HDW, result[399].Flags);
        // Unknown addresses come back with Flags -1, both before and after index 350.
        Assert.Equal(-1, result[100].Flags);
        Assert.Equal(-1, result[340].Flags);
        connection.Close();
    }

    [Fact]
    public void ControlByStatus_SwitchesPointAndTotal_RefusesUnknownAndBlocked()
    {
        var connection = Connect();
        int cid = connection.Cid;
        float total = ReadAnalog(cid, 1, 9, 1);
        Assert.Equal(6.25f, ReadAnalog(cid, 1, 2, 4));

        // Command 0 switches point 1 : 1 : 4 off, and the total at 1 : 9 : 1 falls by its 6.25;
        // command 1 brings both back.
        Assert.Equal(TmCommandReturnCode.Ok, Tmconn.ControlByStatus(cid, 1, 1, 4, 0));
        Assert.Equal(0, ReadStatus(cid, 1, 1, 4).Status);
        Assert.Equal(total - 6.25f, ReadAnalog(cid, 1, 9, 1));

        Assert.Equal(TmCommandReturnCode.Ok, Tmconn.ControlByStatus(cid, 1, 1, 4, 1));
        Assert.Equal(1, ReadStatus(cid, 1, 1, 4).Status);
        Assert.Equal(total, ReadAnalog(cid, 1, 9, 1));

        Assert.Equal(TmCommandReturnCode.Error_NoObject, Tmconn.ControlByStatus(cid, 1, 1, 99, 0));
        // Point 1 : 1 : 3 refuses the command as blocked and keeps status 1.
        Assert.Equal(TmCommandReturnCode.Error_Blocked, Tmconn.ControlByStatus(cid, 1, 1, 3, 0));
        Assert.Equal(1, ReadStatus(cid, 1, 1, 3).Status);
        Assert.Equal("Команда запрещена условиями ТУ", Tmconn.DecodeTcError(TmCommandReturnCode.Error_Blocked));
        Assert.Equal("ОШИБКА", Tmconn.DecodeTcError(TmCommandReturnCode.Error_UNKNOWN));
        connection.Close();
    }

    [Fact]
    public void ExecuteControlScript_LeavesConditionLinesForLastErrorText()
    {
        var connection = Connect();
        int cid = connection.Cid;
        string text = null;

        // The script returns 0 for a refused command; the last error text holds the failed
        // condition, formatted with a leading "X ".
        Assert.Equal(0, Tmconn.tmcExecuteControlScript(cid, 1, 1, 3, 0));
        Tmconn.TmcGetLastErrorText(cid, ref text);
        Assert.Equal("X Включены заземляющие ножи", Tmconn.ExecuteControlScriptResultRawTextToFormattedText(text));

        // A return of 1 means allowed, and the formatted text then starts with "+ ".
        Assert.Equal(1, Tmconn.tmcExecuteControlScript(cid, 1, 1, 3, 1));
        Tmconn.TmcGetLastErrorText(cid, ref text);
        Assert.StartsWith("+ ", Tmconn.ExecuteControlScriptResultRawTextToFormattedText(text));

        // An unknown point gives -1.
        Assert.Equal(-1, Tmconn.tmcExecuteControlScript(cid, 1, 1, 99, 0));
        connection.Close();
    }

    [Fact]
    public void Connection_NamesAndServer_WrongPipeIsRefusedForRetry()
    {
        var connection = Connect();
        Assert.Equal("Фидер 1 ПС Северная", Fns.GetTagName(connection.Cid, new FullTagId(TagType.TAG_POINT_STATUS, 1, 1, 1)));
        // Asking for the name of an unknown point throws.
        Assert.ThrowsAny<System.Exception>(() => Fns.GetTagName(connection.Cid, new FullTagId(TagType.TAG_POINT_STATUS, 1, 1, 99)));

        string machine, pipe;
        Assert.True(Tmconn.GetCurrentServer(connection.Cid, out machine, out pipe));
        Assert.Equal(System.Environment.MachineName, machine, true);
        Assert.Equal("TMS", pipe);

        connection.Close();
        // tmcConnState is 0 after Close and non-zero again after EnsureConnected on the same
        // object.
        Assert.Equal(0, Tmconn.tmcConnState(connection.Cid));
        connection.EnsureConnected();
        Assert.NotEqual(0, Tmconn.tmcConnState(connection.Cid));
        connection.Close();

        var wrong = new TmsConnection { Pipe = "OTHER" };
        var ex = Assert.Throws<ConnectException>(() => wrong.EnsureConnected());
        // A wrong pipe raises ConnectException marked as allowing automatic reconnection.
        Assert.True(ex.AutoConnectionPossible);
    }

    [Fact]
    public void HardwareKeyChecks_AnswerNotFound()
    {
        uint keyType, port;
        int keyId;
        string scratchPad;
        // No hardware key is present, so every lookup reports false.
        Assert.False(UtilFns.FindDallasKey(out keyType, out port, out keyId, out scratchPad));
        Assert.False(UtilFns.FindInterfaceKey());
        Assert.False(UtilFns.FindInterfaceKeyXxx());
    }
}
