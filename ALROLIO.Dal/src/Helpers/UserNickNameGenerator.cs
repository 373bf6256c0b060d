using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Common;

namespace ALROLIO.Dal.Helpers
{
    /// <summary>
    /// Класс, генерирующий логин пользователя по имени и фамилии
    /// </summary>
    public class UserNickNameGenerator
    {
        private readonly IEnumerable<User> _users;

        /// <summary>
        /// Length passed to BeginPart for both the first and the last name.
        /// </summary>
        private const int PartCharsCount = 3;

        /// <summary>
        /// Конструктор класса, генерирующего логин пользователя по имени и фамилии
        /// </summary>
        /// <param name="users">Пользователи, среди которых необходимо найти уникальный логин</param>
        /// <exception cref="System.ArgumentNullException">Если не задан <paramref name="users"/>.</exception>
        public UserNickNameGenerator(IEnumerable<User> users)
        {
            // Stored as given, not copied; each call builds a fresh query of nick names over it.
            if (users == null) { throw new ArgumentNullException("users"); }
            _users = users;
        }

        /// <summary>
        /// Сгенерировать логин пользователя по имени и фамилии
        /// </summary>
        /// <param name="firstName">Имя</param>
        /// <param name="lastName">Фамилия</param>
        /// <returns>Сгенерированный логин</returns>
        /// <exception cref="System.ArgumentNullException">Если не задан <paramref name="firstName"/>.</exception>
        public string GenerateNickName(string firstName, string lastName)
        {
            // Only firstName is required; a null lastName yields a login built from the first name
            // alone.
            if (firstName == null) { throw new ArgumentNullException("firstName"); }

            string firstNamePart = firstName.BeginPart(PartCharsCount);
            string lastNamePart = string.Empty;
            if (lastName != null)
            {
                lastNamePart = lastName.BeginPart(PartCharsCount);
            }

            // The joined parts form the base name; EntityNameGenerator receives all current nick
            // names to make it unique.
            string nickName = firstNamePart + lastNamePart;
            string uniqueName = EntityNameGenerator.GenerateUniqueName(_users.Select(u => u.NickName), nickName);

            return uniqueName;
        }
    }
}
