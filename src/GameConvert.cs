/*
 * Exposes the current user's game id and a password stored encrypted, encrypted on set and
 * decrypted on every get.
 */
using UnityEngine;
using System.Security.Cryptography;

public class GameConvert {

  private static string _convertPassword = string.Empty;
  
  public static string convertId {
    get {
      return UserModel.myUser.gameId;
    }
  }
  public static string convertPassword {
    get {
      return CustomString.DecryptString(_convertPassword);
    }
    set {
      _convertPassword = CustomString.EncryptString(value);
    }
  }
  
}
