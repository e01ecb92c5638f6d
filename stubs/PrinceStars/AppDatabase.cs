// Stand-in for the PrinceStars framework's local database: state kept across restarts.
namespace PrinceStars
{
    public class AppDatabase
    {
        public Task Update_UserSetUpCompletedStatus(bool done)
        {
            throw new NotImplementedException();
        }

        public Task<string> GetUserCountryName()
        {
            throw new NotImplementedException();
        }

        public Task<string> GetUserRegionName()
        {
            throw new NotImplementedException();
        }

        public Task<string> GetUserCityName()
        {
            throw new NotImplementedException();
        }
    }
}
