/*
 * Hashes passwords with BCrypt under a new salt on each call, and checks passwords against stored
 * hashes.
 */
namespace Time
{
    public static class Hashing
    {
        static string GetRandomSalt()
        {
            return BCrypt.Net.BCrypt.GenerateSalt();
        }

        public static string HashPassword(string password)
        {
            return BCrypt.Net.BCrypt.HashPassword(password, GetRandomSalt());
        }

        public static bool ValidatePassword(string password, string storedHash)
        {
            // The salt is read back from storedHash.
            return BCrypt.Net.BCrypt.Verify(password, storedHash);
        }
    }
}
