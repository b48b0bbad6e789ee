// Stands in for the outside licence control's type library interop assembly, which can't be had here:
// only the members that AxVBOLock.VboLockControl calls. Nothing here implements it; the control itself never runs.
namespace VBOLock
{
    public interface ILockControl
    {
        bool Visible { get; set; }
        bool Active { get; }
        bool Enabled { get; set; }
        string ProductID { get; set; }
        bool MakeLicense { get; set; }
        bool Hidden { get; set; }
        void EnhSoftIce();
        void AntiDump();
        void UseNetWork(int allow);
        void UseBios(int allow);
        void RevertLicense(int revert);
        void ExpireLicense(int expire);
        double DaysInstalled();
        void SetTimer(int mS);
        void HideScreen(bool screen);
        void Events(bool events);
        void AntiCode(bool value);
        string GetCompanyName();
        string NumUses();
        string DaysRemaining();
        string RegisterProduct();
        void SetUnlockCode(string code);
        void SetUserName(string userName);
        string GetVBOVersion();
        string GetRegNumber();
        string GetUserName();
        void SetOrderButton(int param1);
        void SetPath(string pathName);
        int GetTrialStatus();
        void AboutBox();
    }
}
