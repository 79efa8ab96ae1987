/*
 * Serializable holder for a login's status, account, password and UID, read through the Get_
 * methods. UID is set only by the constructor. The Change_ methods update the other fields, and
 * Change_Data sets status and password together.
 */
using System;

[Serializable]
public class aifengloginData
{
    int Status;
    string Account;
    string Password;
	string UID;
    public aifengloginData(int Status,string Account,string Password,string UID)
    {
        this.Status = Status;
        this.Account = Account;
        this.Password = Password;
		this.UID = UID;
    }
    public int Get_Status()
    {
        return this.Status;
    }
    public string Get_Account()
    {
        return this.Account;
    }
    public string Get_Password()
    {
        return this.Password;
    }
	public string Get_UID()
	{
		return UID;
	}
    public void Change_Data(int Status,string Password)
    {
        this.Status = Status;
        this.Password = Password;
    }
    public void Change_Status(int Status)
    {
        this.Status = Status;
    }
	public void Change_Password(string Password)
	{
		this.Password = Password;
	}
	public void Change_Account(string Account)
    {
        this.Account = Account;
    }
}
