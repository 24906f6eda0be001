// Placeholders of the avatars area: each is replaced by its real class and then deleted from this file.
